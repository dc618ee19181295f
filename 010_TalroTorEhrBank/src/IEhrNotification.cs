/*
 * Declares the ActionType and CommitStatus enums and the IEhrNotification contract. The contract's
 * CustomFactory attribute makes Enterprise Library build implementations from configuration
 * through EhrNotificationCustomFactory.
 */
using TalroTor.OpenEhrV1.Extract.Common;
using DesignByContract;
using TalroTor.OpenEhrV1.Extract;

namespace TalroTor.EhrBank
{
	public enum ActionType
	{
		Commit,
		Rollback
	}

	public enum CommitStatus
	{
		Succeeded,
		Provisional,
		Fail
	}

	[Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder.CustomFactory(typeof(EhrNotificationCustomFactory))]
    public interface IEhrNotification
    {
        void NotifyContribution(TalroTor.OpenEhrV1.Extract.Common.Extract contribution);
    }
}
