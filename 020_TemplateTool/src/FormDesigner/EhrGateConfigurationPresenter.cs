/*
 * Manages the EHR gate session through static state that every instance shares: the session
 * ticket, a lazily created gate and the view. Login authenticates and opens a session.
 * LogInAndRetrieveEhr then opens or creates the subject's EHR and reports the outcome through a
 * BackgroundWorker before raising SessionOpened. LoadComposition pulls a version into the gate's
 * context and raises CompositionChanged, while LogOut closes the session, resets the view and
 * raises SessionClosed. A presenter must be constructed first, because most static members
 * dereference the view it sets.
 */
namespace TemplateTool.FormDesigner
{
	using System;
	using TalroTor.OpenEhrV1.Support.Identification ;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalroTor.OpenEhrV1;
	using TalroTor.EhrGateApi;
	using DesignByContract ;
	public class EhrGateConfigurationPresenter
	{
		#region Events
		/// <summary>
		/// These events are static, so a subscriber hears from any presenter instance.
		/// </summary>
		public static event CompositionChangedEventHandler CompositionChanged;
		public static event SessionOpenedEventHandler SessionOpened;
		public static event SessionClosedEventHandler SessionClosed;

		#endregion

		private EhrGateConfiguration ehrGateConfiguration;

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="view">The view that is presented.</param>
		internal EhrGateConfigurationPresenter(IEhrGateConfigurationView view)
		{
			// This writes the static field, so the most recently constructed presenter replaces
			// the view that every static method uses.
			View = view;
			this.ehrGateConfiguration = new EhrGateConfiguration();
			view.Configuration = this.ehrGateConfiguration;
			view.EhrGateIsLoggedOut("Ready to Log-In", EhrDataTable.GetEhrData());
		}
		#endregion

		#region Public Properties
		public static string SessionTicket
		{
			get
			{return sessionTicket;}
		}

		public static string CurrentUserName
		{
			get{return Properties.Settings.Default.ehrGateUserName;}
		}

		#endregion

		#region Internal Properties

		internal IEhrGateConfigurationView View
		{
			set{view = value;}
		}
		#endregion

		#region Public static methods

		public static HierObjectId CurrentVersionOwnerId()
		{
			// Returns null when no presenter has set a view yet.
			if (view != null) 
				return view.CurrentVersionOwnerId;
			return null;
		}

		/// <summary>
		/// There is no null check, so calling this before any presenter exists throws
		/// NullReferenceException.
		/// </summary>
		public static string CurrentTemplateId()
		{
			return view.CurrentTemplateId;
		}

		public static string AskForTemplateId()
		{
			return view.AskForTemplateId();
		}
		#endregion

		#region Private static properties
		static TalroTor.EhrGateApi.EhrGate EhrGate 
		{
			get 
			{
				// The gate is created on first use and bound to the current ticket, and
				// Check.Require fails when no ticket exists. After that it is reused until Login
				// clears it.
				if (EhrGateConfigurationPresenter.ehrGate == null)
				{
					Check.Require(! string.IsNullOrEmpty (sessionTicket), "sessionTicket must not be null or empty");
					EhrGateConfigurationPresenter.ehrGate = new TalroTor.EhrGateApi.EhrGate(sessionTicket);
				}
				return EhrGateConfigurationPresenter.ehrGate;	
			}
		}
		#endregion

		#region Static Helper Methods
		public static void Login(string userName, string password)
		{
			// The previous gate and ticket are discarded without closing their session.
			if (EhrGateConfigurationPresenter.ehrGate != null)
			{
				EhrGateConfigurationPresenter.ehrGate = null ;
			}

			if (EhrGateConfigurationPresenter.sessionTicket != null)
			{
				EhrGateConfigurationPresenter.sessionTicket= null ;
			}

			Check.Require(ehrGate == null || string.IsNullOrEmpty (ehrGate.SessionTicket), "ehrGate must be null or have no current session");
			Check.Require(string.IsNullOrEmpty (sessionTicket), "sessionTicket must be null or empty");

			if(EhrGateConfigurationPresenter.ehrGate == null)
			{
				EhrGateConfigurationPresenter.ehrGate = new TalroTor.EhrGateApi.EhrGate();
			}
			string authenticationToken = EhrGateConfigurationPresenter.ehrGate.AuthenticateUser(userName, password);
			// A null token stops the login with the gate's failure reason, and the ticket stays
			// null.
			if (authenticationToken == null)
			{
				throw new ApplicationException(EhrGateConfigurationPresenter.ehrGate.AuthenticationFailReason);
			}
			// The field now holds this authenticated gate, so the EhrGate property keeps returning
			// it rather than building a new one from the ticket.
			EhrGateConfigurationPresenter.sessionTicket = EhrGateConfigurationPresenter.ehrGate.OpenSession(userName, authenticationToken);
		}		
		#endregion

		#region Helper Methods
		/// <summary>
		/// Every outcome is reported through ReportProgress instead of an exception. Failures use
		/// progress 0 and an empty table, and success uses loggedIn (100) with a table filled from
		/// the gate.
		/// </summary>
		public void LogInAndRetrieveEhr(BackgroundWorker logInWorkerThread)
		{
			// if log-in fails an exception is thrown
			try
			{
				Login(ehrGateConfiguration.UserName, ehrGateConfiguration.Password);
				// This covers the case where OpenSession returned a null or empty ticket without
				// throwing.
				if (string.IsNullOrEmpty(sessionTicket))
				{
					logInWorkerThread.ReportProgress(0, new LogInResult ("Last login attempt failed.", EhrDataTable.GetEhrData()));
					return; // log-in denied
				}
			}
			catch (Exception e)
			{
                logInWorkerThread.ReportProgress(0, new LogInResult("Error - " + e.Message, EhrDataTable.GetEhrData()));
				return; // log-in denied
			}

			try
			{
				// use an existing EHR of this subject or create a new one
				bool openedAndRetrievedEhr = EhrGateFacade.OpenAndUseExistingOrNewEhr(EhrGate,
                    ehrGateConfiguration.SubjectId, ehrGateConfiguration.SubjectNamespace );
				if (openedAndRetrievedEhr == true)
				{
					logInWorkerThread.ReportProgress(Constants.LogInProgress.loggedIn, 
						new LogInResult ("logged In.", EhrDataTable.GetEhrData(EhrGate)));
					onSessionOpened(sessionTicket); // notify observers		
				}
				else
				{
					if (! string.IsNullOrEmpty(sessionTicket))
					{
						// Closes the session that Login opened, so a failure to open the EHR does
						// not leave it open.
						EhrGate.CloseSession();
						sessionTicket = String.Empty;
					}
					logInWorkerThread.ReportProgress(0, new LogInResult ("EHR could not be opened", 
						EhrDataTable.GetEhrData()));		
				}
			}
			catch (Exception e)
			{
				if (! string.IsNullOrEmpty(sessionTicket))
				{
					EhrGate.CloseSession();
					sessionTicket = String.Empty;
				}
				logInWorkerThread.ReportProgress(0, new LogInResult ("Error - " + e.Message, 
					EhrDataTable.GetEhrData()));
				return; // log-in denied
			}
		}

		public void SubjectIdChanged(string newSubjectId)
		{
			// Goes through the configuration setter, so the new id is written into the settings
			// too.
			ehrGateConfiguration.SubjectId = newSubjectId;
		}

		public void LogOut()
		{
			try
			{
				if (!string.IsNullOrEmpty(sessionTicket))
				{
					EhrGate.CloseSession();

				}
			}
			finally
			{
				sessionTicket = string.Empty;
				view.EhrGateIsLoggedOut("Ready to Login.", EhrDataTable.GetEhrData());
				onSessionClosed();
			}
		}

		public void LoadComposition(string versionUidValue)
		{
			// Without a session this does nothing, and no event is raised.
			if(string.IsNullOrEmpty(sessionTicket))
				return;

			TalroTor.EhrGateApi.EhrGate ehr = EhrGate; // store result for performance

			ObjectVersionId uid = new ObjectVersionId(versionUidValue);

			// The check compares only the object id part of the version uid, so any version of the
			// same object already in the context skips the query.
			if (!ehr.ContextCompositions.Contains(new HierObjectId(uid.ObjectId.Value)))
			{
                string aql =
                    "SELECT v FROM EHR[UID='" + ehr.CurrentEhr + "'] CONTAINS Version v[uid='" + uid +
                        "'] CONTAINS COMPOSITION c";
                EhrGateFacade.CreateQuery(ehr, "VersionByUid", aql, null);
				try
				{
					ehr.ExecuteAndRetrieveCompositions("VersionByUid");
				}
				catch (Exception)
				{
					// A failed retrieval logs out, which raises SessionClosed, and
					// CompositionChanged is still raised afterwards.
					LogOut();
				}
			}
			onCompositionChanged();
		}
		#endregion

		#region Events

		public void onCompositionChanged()
		{
			if (null != CompositionChanged)
				CompositionChanged(view.CurrentVersionOwnerId );
		}

		public void onSessionOpened(string sessionId)
		{
			if (null != SessionOpened)
				SessionOpened(sessionId);
		}

		public void onSessionClosed()
		{
			if (null != SessionClosed)
				SessionClosed();
		}
		#endregion

		#region Static Helpers
		/// <summary>
		/// Login sets this to null and the other paths set it to empty, which is why every check
		/// uses IsNullOrEmpty.
		/// </summary>
		static string sessionTicket = string.Empty;

		static TalroTor.EhrGateApi.EhrGate ehrGate = null;

		static IEhrGateConfigurationView view = null;
		#endregion

		public static void GotoNewComposition(HierObjectId uid)
		{
			string ticket = SessionTicket;
			// Only with an open session: reloads the composition table into the view, marks it
			// logged in and selects the given uid. Otherwise nothing happens.
			if (!String.IsNullOrEmpty (ticket))
			{
				view.EhrGateIsLoggedIn("logged In.", EhrDataTable.GetEhrData(EhrGate));
				view.CurrentVersionOwnerId = uid;
			}

		}
	}
}
