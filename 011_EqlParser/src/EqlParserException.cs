/*
 * Declares a parser exception type that adds nothing beyond Exception.
 */
using System;

namespace EqlParser
{
    public class EqlParserException : Exception
    {
        public EqlParserException()
        {

        }

        /// <summary>
        /// The message is passed unchanged to Exception.
        /// </summary>
        public EqlParserException(string message)
            : base(message)
        {

        }
    }
}
