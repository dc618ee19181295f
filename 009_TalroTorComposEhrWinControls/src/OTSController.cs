/*
 * Declares the OTSController class in this namespace, with no members.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using TalroTor.Common;
using TalroTor.OpenEhrV1;
using EhrClasses;


namespace TalroTor.ComposEhr.WinControls
{
	class OTSController
	{
	}
}
