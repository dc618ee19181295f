/*
 * Holds the EHR gate login and subject settings and loads them from application settings when
 * constructed. Each property setter updates both the field and the matching Settings.Default
 * value, but the code here never calls Save. The component model attributes control how a property
 * grid displays and edits each value.
 */
using TalroTor.EhrGate ;
using System.ComponentModel ;

namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// This class encapsulates the configuration data for IEhrGate.
	/// </summary>
	public class EhrGateConfiguration
	{
		#region Contructor

		/// <summary>
		/// Constructor; loads the stored settings.
		/// </summary>
		public EhrGateConfiguration ()
		{
			// Loading here means the getters return the stored values before anyone sets them.
			Load();
		}
		#endregion

		#region Properties

		string userName;
		[Browsable(true)]
		[DefaultValue("")]
		[ReadOnly(false)]
		[Description("User-Name for Login")]
		[DesignOnly(false)]
		public string UserName 
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
				// The setting is written as well because the presenter's CurrentUserName reads the
				// setting, not this field.
				Properties.Settings.Default.ehrGateUserName  = userName;
			}
		}


		string password;
		[DesignOnly(false)]
		[DefaultValue("")]
		[Description("Password for Log-In")]
		[Browsable(true)]
		[ReadOnly(false)]
		public string Password 
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
				Properties.Settings.Default.ehrGatePassword  = password;
			}
		}

		string subjectId;
		[Browsable(true)]
		[ReadOnly(false)]
		[DefaultValue("")]
		[Description("The ID of the EHR subject")]
		[DesignOnly(false)]
		public string SubjectId 
		{
			get
			{
				return subjectId;
			}
			set
			{
				subjectId = value;
				Properties.Settings.Default.ehrGateSubjectId  = subjectId;
			}
		}


		string subjectNamespace;
		[DefaultValue("")]
		[Browsable(true)]
		[ReadOnly(false)]
		[DesignOnly(false)]
		[Description("The Subject namespace")]
		public string SubjectNamespace 
		{
			get
			{
				return subjectNamespace;
			}
			set
			{
				subjectNamespace = value;
				Properties.Settings.Default.ehrGateSubjectNamespace  = subjectNamespace;			
			}
		}
		#endregion

		#region Private Helper Methodss
		/// <summary>
		/// Assigns the fields directly and skips the setters, so loading never writes back into the
		/// settings.
		/// </summary>
		private void Load()
		{
			this.userName = Properties.Settings.Default.ehrGateUserName;
			this.password = Properties.Settings.Default.ehrGatePassword;
			this.subjectId = Properties.Settings.Default.ehrGateSubjectId;
			this.subjectNamespace = Properties.Settings.Default.ehrGateSubjectNamespace;
		}
		#endregion
	}
}
