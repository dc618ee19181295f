/*
 * View contract for gateway login settings: it receives the configuration, is told of login and
 * logout with a message and table, and tracks or prompts for template IDs.
 */
using TalroTor.OpenEhrV1.Support.Identification;
namespace TemplateTool.FormDesigner
{
    interface IEhrGateConfigurationView
    {
        /// <summary>
        /// Set-only, so the view is given a configuration but cannot hand one back through this
        /// contract.
        /// </summary>
        EhrGateConfiguration Configuration { set; }
        void EhrGateIsLoggedIn(string message, EhrDataTable ehrDataTable);
        void EhrGateIsLoggedOut(string message, EhrDataTable ehrDataTable);
        HierObjectId CurrentVersionOwnerId { get; set; }
        string CurrentTemplateId { get; }
        string AskForTemplateId();
        
    }
}
