/*
 * Logging contract for exceptions, debug messages and information, wired through Enterprise
 * Library's name-mapping and custom-factory attributes.
 */
namespace TalroTor.Logging
{
    using System;

    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

    using TalroTor.Logging.Configuration;

    [ConfigurationNameMapper(typeof(LoggerDataRetriever))]
    [CustomFactory(typeof(LoggerCustomFactory))]
    public interface ILogger
    {
        void LogException(Exception exception);
        void LogDebug(string message);
        void LogInformation(string information);
    }
}
