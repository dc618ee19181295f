/*
 * Provides static helpers over an EhrGate for making a subject's EHR current and for setting up
 * and running named queries. Opening an EHR finds it by subject ID and namespace, and asks the
 * user before creating a missing one. Queries are keyed by a query ID. RunCustomQuery creates the
 * query when it is absent, sets its statement and parameters, then executes it.
 * RetrieveTupleResultSet runs a query through RunCustomQuery and casts the result to ResultsTable.
 * RegisterVersionByUidQuery registers a fixed version lookup under a constant ID.
 */
using System;
using System.Collections.Generic;
using TalroTor.EhrGateApi;
using TalroTor.Common.Extensions;
using TalroTor.Common;
using TalroTor.Logging;
using DesignByContract;

namespace TemplateTool.FormDesigner
{
    public static class EhrGateFacade
    {
        #region QueriesIds

        /// <summary>
        /// Callers running this registered query must set its parameter under
        /// versionUidParameterName, because the statement refers to that name after '$'.
        /// </summary>
        private const string versionByUidQueryId = "versionByUid";
        private const string versionUidParameterName = "vuid";
        #endregion

        #region Ehr methods


        /// <summary>
        /// Returns false only when no EHR exists and the user declines to create one. Otherwise the
        /// found or newly created EHR becomes the gate's current EHR.
        /// </summary>
        public static bool OpenAndUseExistingOrNewEhr(EhrGate ehrGate, string subjectId, string subjectIdNamespace)
        {
            Check.Require(ehrGate != null, "EhrGate must not be null");
            Check.Require(!string.IsNullOrEmpty(subjectId), "subject ID must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(subjectIdNamespace), "subject ID namespace must not be null or empty");


            using (OceanTracer dummy = new OceanTracer("OpenExistingOrNewEhr"))
            {
                string ehrUid = ehrGate.FindEhr(subjectId, subjectIdNamespace);
                // A null or empty UID from FindEhr is treated as no EHR for this subject.
                if (String.IsNullOrEmpty(ehrUid))
                {
                    System.Windows.Forms.DialogResult createNewEhrDialogResult = System.Windows.Forms.MessageBox.Show("EHR for subject does not exist.\nDo you want to create new EHR for subject?",
                                                                             "Create new EHR", System.Windows.Forms.MessageBoxButtons.YesNo,
                                                                             System.Windows.Forms.MessageBoxIcon.Question,
                                                                             System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    // The dialog's default button is the second one (No), so pressing Enter
                    // declines creation.
                    if (createNewEhrDialogResult != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                    ehrUid = ehrGate.CreateEhr(subjectId, subjectIdNamespace, "Template Designer");
                }
                // Nothing is opened or switched when this EHR is already current.
                if (ehrGate.CurrentEhr != ehrUid)
                {
                    // The EHR is opened only when the gate has no context for it yet, and then
                    // made current in either case.
                    if (!ehrGate.HasEhrContext(ehrUid))
                    {
                        ehrGate.OpenEhr(ehrUid);
                    }
                    ehrGate.UseEhr(ehrUid);
                }

            }
            return true;
        }
        #endregion

        #region Queries methods

        public static IResultSet RunCustomQuery(EhrGate ehrGate, string queryId, int maxNumberResults, string queryStatement, Dictionary<string, string> parameters)
        {
            if (!ehrGate.HasQuery(queryId))
            {
                ehrGate.CreateQuery(queryId);
            }
            // The statement is set on every call, so a reused query ID takes the new statement.
            ehrGate.SetQueryStatement(queryId, queryStatement);
            
            // A null or empty dictionary skips setting parameters.
            if (parameters != null && parameters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    ehrGate.SetQueryParameter(queryId, parameter.Key, parameter.Value);
                }
            }

            IResultSet queryResult;
            // The tracer, named after the query ID, wraps only the execution.
            using (OceanTracer dummyVar = new OceanTracer(queryId))
            {
                queryResult = ehrGate.ExecuteAndRetrieveQuery(queryId, true);
            }
            return queryResult;

        }

        /// <summary>
        /// Does the same create-if-absent and set-up steps as RunCustomQuery, but does not execute
        /// the query.
        /// </summary>
        public static void CreateQuery(EhrGate ehrGate, string queryId, string queryStatement, Dictionary<string, string> parameters)
        {
            if (!ehrGate.HasQuery(queryId))
            {
                ehrGate.CreateQuery(queryId);
            }
            ehrGate.SetQueryStatement(queryId, queryStatement);

            if (parameters != null && parameters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    ehrGate.SetQueryParameter(queryId, parameter.Key, parameter.Value);
                }
            }
        }

        public static void RegisterVersionByUidQuery(EhrGate ehrGate)
        {
            // With the constant parameter name the statement reads: SELECT v FROM Version
            // v[uid=$vuid] CONTAINS Composition.
            string versionByUidQueryStatement = @"SELECT v FROM Version v[uid=$" + versionUidParameterName + "] CONTAINS Composition";

            ehrGate.RegisterQuery(versionByUidQueryId, versionByUidQueryStatement);
        }
        #endregion


        /// <summary>
        /// Passes 0 and no parameters to RunCustomQuery. Returns null when the result is not a
        /// ResultsTable.
        /// </summary>
        public static ResultsTable RetrieveTupleResultSet(EhrGate ehrGate, string queryId, string queryStatement)
        {
            IResultSet result = RunCustomQuery(ehrGate, queryId, 0, queryStatement, null);
            ResultsTable res = result as ResultsTable;
            return res;
        }
    }
}
