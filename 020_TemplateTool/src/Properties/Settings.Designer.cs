namespace TemplateTool.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MappingInput")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string XmlInputPath
        {
            get
            {
                return ((string)(this["XmlInputPath"]));
            }
            set
            {
                this["XmlInputPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Maps")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string MapPath
        {
            get
            {
                return ((string)(this["MapPath"]));
            }
            set
            {
                this["MapPath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FormDesign")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string FormDesignPath
        {
            get
            {
                return ((string)(this["FormDesignPath"]));
            }
            set
            {
                this["FormDesignPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string WorkingArchetypePath
        {
            get
            {
                return ((string)(this["WorkingArchetypePath"]));
            }
            set
            {
                this["WorkingArchetypePath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8732/OTS/OTSService.asmx")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string OTSWebServiceURL
        {
            get
            {
                return ((string)(this["OTSWebServiceURL"]));
            }
            set
            {
                this["OTSWebServiceURL"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PASSWORD_PLACEHOLDER")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ehrGatePassword
        {
            get
            {
                return ((string)(this["ehrGatePassword"]));
            }
            set
            {
                this["ehrGatePassword"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("local")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ehrGateSubjectNamespace
        {
            get
            {
                return ((string)(this["ehrGateSubjectNamespace"]));
            }
            set
            {
                this["ehrGateSubjectNamespace"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool useEhrGate
        {
            get
            {
                return ((bool)(this["useEhrGate"]));
            }
            set
            {
                this["useEhrGate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("demouser")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ehrGateUserName
        {
            get
            {
                return ((string)(this["ehrGateUserName"]));
            }
            set
            {
                this["ehrGateUserName"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("327000001")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ehrGateSubjectId
        {
            get
            {
                return ((string)(this["ehrGateSubjectId"]));
            }
            set
            {
                this["ehrGateSubjectId"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string FormDefinitionModelExportPath
        {
            get
            {
                return ((string)(this["FormDefinitionModelExportPath"]));
            }
            set
            {
                this["FormDefinitionModelExportPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ProxyURL
        {
            get
            {
                return ((string)(this["ProxyURL"]));
            }
            set
            {
                this["ProxyURL"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ProxyUserName
        {
            get
            {
                return ((string)(this["ProxyUserName"]));
            }
            set
            {
                this["ProxyUserName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ProxyPassword
        {
            get
            {
                return ((string)(this["ProxyPassword"]));
            }
            set
            {
                this["ProxyPassword"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Terminology\\terminology.xml")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to the openEHR terminology data from execution folder")]
        public string TerminologyPath
        {
            get
            {
                return ((string)(this["TerminologyPath"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://tracker.example/rest/collectors/1.0/template/form/COLLECTOR_ID?os_authT" +
            "ype=none")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ReportIssueUrl
        {
            get
            {
                return ((string)(this["ReportIssueUrl"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string MetaDataSet
        {
            get
            {
                return ((string)(this["MetaDataSet"]));
            }
            set
            {
                this["MetaDataSet"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string LastTemplateFile
        {
            get
            {
                return ((string)(this["LastTemplateFile"]));
            }
            set
            {
                this["LastTemplateFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ReloadLastTemplateFile
        {
            get
            {
                return ((bool)(this["ReloadLastTemplateFile"]));
            }
            set
            {
                this["ReloadLastTemplateFile"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool AQLDemo
        {
            get
            {
                return ((bool)(this["AQLDemo"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Formats template XML export as pretty-print")]
        public bool WriteFormattedXml
        {
            get
            {
                return ((bool)(this["WriteFormattedXml"]));
            }
            set
            {
                this["WriteFormattedXml"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Html\\pics")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("HTML relative path to images folder")]
        public string HtmlImagesPath
        {
            get
            {
                return ((string)(this["HtmlImagesPath"]));
            }
            set
            {
                this["HtmlImagesPath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Html")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to export HTML from execution folder")]
        public string HtmlOutPutPath
        {
            get
            {
                return ((string)(this["HtmlOutPutPath"]));
            }
            set
            {
                this["HtmlOutPutPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Html\\css\\tabular.css")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("HTML relative path to tabular-view stylesheet")]
        public string HtmlTabularCssPath
        {
            get
            {
                return ((string)(this["HtmlTabularCssPath"]));
            }
            set
            {
                this["HtmlTabularCssPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Lanrafen.KnowledgeRepository.ArtefactBuilders.Transforms.helperCsvSummary.xsl")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to CSV Items transform from execution folder")]
        public string CsvSummaryTransformName
        {
            get
            {
                return ((string)(this["CsvSummaryTransformName"]));
            }
            set
            {
                this["CsvSummaryTransformName"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Terminology\\PropertyUnitData.xml")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to property unit data from execution folder")]
        public string PropertyDataXmlPath
        {
            get
            {
                return ((string)(this["PropertyDataXmlPath"]));
            }
            set
            {
                this["PropertyDataXmlPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool UseIntegrityChecks
        {
            get
            {
                return ((bool)(this["UseIntegrityChecks"]));
            }
            set
            {
                this["UseIntegrityChecks"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool AllowDraftArchetypes
        {
            get
            {
                return ((bool)(this["AllowDraftArchetypes"]));
            }
            set
            {
                this["AllowDraftArchetypes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AlneNo.TemplateObjects")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string TdoComponentNamespace
        {
            get
            {
                return ((string)(this["TdoComponentNamespace"]));
            }
            set
            {
                this["TdoComponentNamespace"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Example Records Agency")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("CSV export \'template owner\' text")]
        public string CsvTemplateOwnerText
        {
            get
            {
                return ((string)(this["CsvTemplateOwnerText"]));
            }
            set
            {
                this["CsvTemplateOwnerText"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Crown Copyright 2009")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("CSV export \'template copyright\' text")]
        public string CsvCopyrightText
        {
            get
            {
                return ((string)(this["CsvCopyrightText"]));
            }
            set
            {
                this["CsvCopyrightText"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection optExportLocationSuggestions
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["optExportLocationSuggestions"]));
            }
            set
            {
                this["optExportLocationSuggestions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection htmlExportLocationSuggestions
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["htmlExportLocationSuggestions"]));
            }
            set
            {
                this["htmlExportLocationSuggestions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection csvExportLocationSuggestions
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["csvExportLocationSuggestions"]));
            }
            set
            {
                this["csvExportLocationSuggestions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection tdsExportLocationSuggestions
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["tdsExportLocationSuggestions"]));
            }
            set
            {
                this["tdsExportLocationSuggestions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection tdoExportLocationSuggestions
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["tdoExportLocationSuggestions"]));
            }
            set
            {
                this["tdoExportLocationSuggestions"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Transforms\\CharacterMapping.xml")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to character mapping data from execution folder")]
        public string CharacterMappingFile
        {
            get
            {
                return ((string)(this["CharacterMappingFile"]));
            }
            set
            {
                this["CharacterMappingFile"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Transforms\\Keywords.xml")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string TdoKeywordsFile
        {
            get
            {
                return ((string)(this["TdoKeywordsFile"]));
            }
            set
            {
                this["TdoKeywordsFile"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::TemplateTool.Export.XslTransformInfo TdoExportXslTransform
        {
            get
            {
                return ((global::TemplateTool.Export.XslTransformInfo)(this["TdoExportXslTransform"]));
            }
            set
            {
                this["TdoExportXslTransform"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::TemplateTool.Export.XslTransformInfo OfmExportXslTransform
        {
            get
            {
                return ((global::TemplateTool.Export.XslTransformInfo)(this["OfmExportXslTransform"]));
            }
            set
            {
                this["OfmExportXslTransform"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::TemplateTool.Export.XslTransformInfo TdsExportXslTransform
        {
            get
            {
                return ((global::TemplateTool.Export.XslTransformInfo)(this["TdsExportXslTransform"]));
            }
            set
            {
                this["TdsExportXslTransform"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool KeepUserSettings
        {
            get
            {
                return ((bool)(this["KeepUserSettings"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to CSV transform from execution folder")]
        public global::TemplateTool.Export.XslTransformInfo CsvExportTransform
        {
            get
            {
                return ((global::TemplateTool.Export.XslTransformInfo)(this["CsvExportTransform"]));
            }
            set
            {
                this["CsvExportTransform"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to HTML Tabular transform from execution folder")]
        public global::TemplateTool.Export.XslTransformInfo HtmlTabularExportTransform
        {
            get
            {
                return ((global::TemplateTool.Export.XslTransformInfo)(this["HtmlTabularExportTransform"]));
            }
            set
            {
                this["HtmlTabularExportTransform"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to HTML Tree transform from execution folder")]
        public global::TemplateTool.Export.XslTransformInfo HtmlTreeExportTransform
        {
            get
            {
                return ((global::TemplateTool.Export.XslTransformInfo)(this["HtmlTreeExportTransform"]));
            }
            set
            {
                this["HtmlTreeExportTransform"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ShowDisabledNodesInHTML
        {
            get
            {
                return ((bool)(this["ShowDisabledNodesInHTML"]));
            }
            set
            {
                this["ShowDisabledNodesInHTML"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ShowQueryDesigner
        {
            get
            {
                return ((bool)(this["ShowQueryDesigner"]));
            }
            set
            {
                this["ShowQueryDesigner"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Html\\css\\clickabletree.css")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("HTML relative path to tree-view stylesheet")]
        public string HtmlTreeCssPath
        {
            get
            {
                return ((string)(this["HtmlTreeCssPath"]));
            }
            set
            {
                this["HtmlTreeCssPath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection tfsExportLocationSuggestions
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["tfsExportLocationSuggestions"]));
            }
            set
            {
                this["tfsExportLocationSuggestions"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Repositories RepositoryList
        {
            get
            {
                return ((global::Repositories)(this["RepositoryList"]));
            }
            set
            {
                this["RepositoryList"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string SelectedRepository
        {
            get
            {
                return ((string)(this["SelectedRepository"]));
            }
            set
            {
                this["SelectedRepository"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AU")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string DefaultTerritoryCode
        {
            get
            {
                return ((string)(this["DefaultTerritoryCode"]));
            }
            set
            {
                this["DefaultTerritoryCode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Relative path to the template repository from execution folder")]
        public string TemplatePath
        {
            get
            {
                return ((string)(this["TemplatePath"]));
            }
            set
            {
                this["TemplatePath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ArchetypePath
        {
            get
            {
                return ((string)(this["ArchetypePath"]));
            }
            set
            {
                this["ArchetypePath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required for property designer")]
        public global::System.Collections.Specialized.StringCollection OptAdditionalLanguages
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["OptAdditionalLanguages"]));
            }
            set
            {
                this["OptAdditionalLanguages"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-GB")]
        public string TerminologyValueSetLanguage
        {
            get
            {
                return ((string)(this["TerminologyValueSetLanguage"]));
            }
            set
            {
                this["TerminologyValueSetLanguage"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisableTmp1279Output
        {
            get
            {
                return ((bool)(this["DisableTmp1279Output"]));
            }
            set
            {
                this["DisableTmp1279Output"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsDescriptionAttribute("Use Original Language name in paths")]
        public bool UseOriginalLangNameInPath
        {
            get
            {
                return ((bool)(this["UseOriginalLangNameInPath"]));
            }
            set
            {
                this["UseOriginalLangNameInPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool SaveWindowLayout
        {
            get
            {
                return ((bool)(this["SaveWindowLayout"]));
            }
            set
            {
                this["SaveWindowLayout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Used to store last upgraded app version to force seetings to be upgraded")]
        public string ApplicationVersion
        {
            get
            {
                return ((string)(this["ApplicationVersion"]));
            }
            set
            {
                this["ApplicationVersion"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool SupportXMLAnnotations
        {
            get
            {
                return ((bool)(this["SupportXMLAnnotations"]));
            }
        }
    }
}
