/*
 * Configuration element that names one multimedia provider and its type, defaulting to the name
 * "MultimediaProvider" and the expected type IMultimediaService.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrBank
{
    public class MultimediaProviderData : NameTypeConfigurationElement
    {
        public MultimediaProviderData() : base("MultimediaProvider", typeof(IMultimediaService)) { }
        public MultimediaProviderData(string name, Type type) : base(name, type) { }
    }
}
