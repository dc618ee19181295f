// Stand-in EHR server: the operations of 014's EhrServiceProxy that EhrServiceClient calls, over
// an in-memory store of sessions, EHRs with their status, committed composition versions and the
// result sets of queries run in a session. Each method has the name and parameters of the proxy's
// operation that it answers; an exception becomes a SOAP fault with its message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using EhrBankQueryObjectModel;
using TalroTor.EhrBank;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Extract.Common.XmlSerializable;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;

namespace EhrServer
{
    class EhrService
    {
        const string LatestTrunkVersion = "latest_trunk_version";

        /// <summary>
        /// One EHR: its id, the version of its status and the composition versions committed to
        /// it, in commit order. Queries reach it as the EHR class (e/ehr_id/value).
        /// </summary>
        public class EhrRecord
        {
            public HierObjectId EhrId { get; set; }
            public IVersion StatusVersion { get; set; }
            public EhrStatus EhrStatus { get { return (EhrStatus)StatusVersion.Data; } }
            public List<StoredVersion> Versions = new List<StoredVersion>();
        }

        public class StoredVersion
        {
            public IVersion Version;
            public DateTime Committed;
        }

        class Results
        {
            public ResultSet Rows;
            public int Position;
        }

        readonly string systemId;
        readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        readonly List<EhrRecord> ehrs = new List<EhrRecord>();
        readonly Dictionary<string, Results> results = new Dictionary<string, Results>();

        public EhrService(string systemId)
        {
            this.systemId = systemId;
        }

        #region Sessions

        public string GetSystemId()
        {
            return systemId;
        }

        /// <summary>
        /// Users are authenticated by the EHR gate before they reach the server, so every user
        /// gets a session.
        /// </summary>
        public string OpenSession(string UserId, string Credentials)
        {
            string sessionId = Guid.NewGuid().ToString();
            sessions.Add(sessionId, UserId);
            return sessionId;
        }

        public void CloseSession(string SessionId)
        {
            CheckSession(SessionId);
            sessions.Remove(SessionId);
            foreach (string key in results.Keys.Where(k => k.StartsWith(SessionId + "/")).ToList())
                results.Remove(key);
        }

        public bool IsValidSession(string sessionId)
        {
            return sessionId != null && sessions.ContainsKey(sessionId);
        }

        void CheckSession(string sessionId)
        {
            if (!IsValidSession(sessionId))
                throw new UnauthorizedAccessException("Session " + sessionId + " is not open.");
        }

        #endregion

        #region EHRs

        public HierObjectId CreateEhr(string sessionId, EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper)
        {
            CheckSession(sessionId);
            EhrRecord ehr = new EhrRecord();
            ehr.EhrId = HierObjectId.NewObjectId();
            ObjectVersionId statusUid = new ObjectVersionId(Guid.NewGuid() + "::" + systemId + "::1");
            ObjectRef contribution = new ObjectRef(HierObjectId.NewObjectId(), "local", "CONTRIBUTION");
            ehr.StatusVersion = new OriginalVersion<EhrStatus>(statusUid, null,
                OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.Complete), auditDetails, contribution, ehrStatus);
            ehrs.Add(ehr);
            return ehr.EhrId;
        }

        public HierObjectId FindEhrId(string sessionId, string subjectId, string subjectIdNamespace)
        {
            CheckSession(sessionId);
            foreach (EhrRecord ehr in ehrs)
            {
                PartyRef subject = ehr.EhrStatus.Subject == null ? null : ehr.EhrStatus.Subject.ExternalRef;
                if (subject != null && subject.Id != null && subject.Id.Value == subjectId && subject.Namespace == subjectIdNamespace)
                    return ehr.EhrId;
            }
            return null;
        }

        public string GetSubjectId(string sessionId, HierObjectId ehrId, string subjectIdNamespace)
        {
            CheckSession(sessionId);
            PartyRef subject = FindEhr(ehrId).EhrStatus.Subject.ExternalRef;
            return subject != null && subject.Namespace == subjectIdNamespace ? subject.Id.Value : null;
        }

        /// <summary>
        /// ehrId may also be the id of the EHR's versioned status, as the EHR's EhrStatus
        /// reference gives it.
        /// </summary>
        public XmlSerializableVersion EhrStatusLatestTrunkVersion(string sessionId, HierObjectId ehrId)
        {
            CheckSession(sessionId);
            EhrRecord ehr = ehrs.FirstOrDefault(e => e.StatusVersion.OwnerId.Value == ehrId.Value) ?? FindEhr(ehrId);
            return new XmlSerializableVersion(ehr.StatusVersion);
        }

        EhrRecord FindEhr(HierObjectId ehrId)
        {
            EhrRecord ehr = ehrs.FirstOrDefault(e => e.EhrId.Value == ehrId.Value);
            if (ehr == null)
                throw new ArgumentException("There is no EHR " + ehrId.Value + ".");
            return ehr;
        }

        #endregion

        #region Compositions

        /// <summary>
        /// A version of the EHR's status replaces the status; other versions are kept beside the
        /// earlier ones. A version that is already stored, or whose preceding version is not, is
        /// refused, and then none of the contribution's versions is stored.
        /// </summary>
        public CommitStatus CommitContribution(string sessionId, HierObjectId ehrId, AuditDetails audit, XmlSerializableOriginalVersion[] versions)
        {
            CheckSession(sessionId);
            EhrRecord ehr = FindEhr(ehrId);
            foreach (XmlSerializableOriginalVersion version in versions)
            {
                IVersion v = version.Version;
                List<IVersion> stored = ehr.Versions.Select(s => s.Version).Concat(new IVersion[] { ehr.StatusVersion }).ToList();
                if (stored.Any(s => s.Uid.Value == v.Uid.Value))
                    throw new VersionExistsException("Version " + v.Uid.Value + " is already committed.");
                if (v.PrecedingVersionUid != null && !stored.Any(s => s.Uid.Value == v.PrecedingVersionUid.Value))
                    throw new ArgumentException("The preceding version " + v.PrecedingVersionUid.Value + " is not committed.");
            }
            DateTime now = DateTime.UtcNow;
            foreach (XmlSerializableOriginalVersion version in versions)
            {
                if (version.Version.Data is EhrStatus)
                    ehr.StatusVersion = version.Version;
                else
                    ehr.Versions.Add(new StoredVersion { Version = version.Version, Committed = now });
            }
            return CommitStatus.Succeeded;
        }

        public XmlSerializableXVersionedObject<Composition> GetCompositionVersion(string sessionId, ObjectVersionId versionUid, bool includeOriginalContent)
        {
            CheckSession(sessionId);
            foreach (EhrRecord ehr in ehrs)
            {
                StoredVersion stored = ehr.Versions.FirstOrDefault(s => s.Version.Uid.Value == versionUid.Value);
                if (stored != null)
                    return VersionedComposition(ehr, stored.Version.OwnerId, new List<StoredVersion> { stored });
            }
            throw new ArgumentException("There is no version " + versionUid.Value + ".");
        }

        /// <summary>
        /// versionTime "latest_trunk_version" gives the latest trunk version, another time the
        /// version that was the latest at that time, and null all versions.
        /// </summary>
        public XmlSerializableXVersionedObject<Composition> GetVersionedComposition(string sessionId, HierObjectId compositionId, string versionTime, bool includeOriginalContent)
        {
            CheckSession(sessionId);
            foreach (EhrRecord ehr in ehrs)
            {
                List<StoredVersion> all = ehr.Versions.Where(s => s.Version.OwnerId.Value == compositionId.Value).ToList();
                if (all.Count == 0)
                    continue;
                List<StoredVersion> chosen = all;
                if (versionTime == LatestTrunkVersion)
                    chosen = all.Where(s => !s.Version.IsBranch).Reverse().Take(1).ToList();
                else if (versionTime != null)
                {
                    DateTime time = DateTime.Parse(versionTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                    chosen = all.Where(s => s.Committed <= time).Reverse().Take(1).ToList();
                }
                return VersionedComposition(ehr, compositionId, chosen);
            }
            throw new ArgumentException("There is no composition " + compositionId.Value + ".");
        }

        XmlSerializableXVersionedObject<Composition> VersionedComposition(EhrRecord ehr, HierObjectId compositionId, List<StoredVersion> versions)
        {
            XmlSerializableXVersionedObject<Composition> versioned = new XmlSerializableXVersionedObject<Composition>();
            versioned.Uid = compositionId;
            versioned.OwnerId = new ObjectRef(ehr.EhrId, "local", "EHR");
            versioned.TotalVersionCount = ehr.Versions.Count(s => s.Version.OwnerId.Value == compositionId.Value);
            versioned.ExtractVersionCount = versions.Count;
            versioned.Versions = new TalroTor.OpenEhrV1.Support.Assumed.List<OriginalVersion<Composition>>();
            foreach (StoredVersion stored in versions)
                versioned.Versions.Add(stored.Version as OriginalVersion<Composition> ?? new OriginalVersion<Composition>(stored.Version));
            return versioned;
        }

        /// <summary>
        /// The original content is what the composition's feeder audit holds; null when it has
        /// none.
        /// </summary>
        public DvEncapsulated GetOriginalContent(string sessionId, ObjectVersionId compositionUid)
        {
            XmlSerializableXVersionedObject<Composition> versioned = GetCompositionVersion(sessionId, compositionUid, true);
            return RmPath.Resolve(versioned.Versions[0].Data, "feeder_audit/original_content") as DvEncapsulated;
        }

        /// <summary>
        /// One row per latest trunk composition of the EHR that is of the archetype (when given)
        /// and meets the criteria ("path op 'value'" comparisons joined with "and"); one column
        /// per path, read from the composition.
        /// </summary>
        public ResultSet GetCandidateCompositions(string sessionId, HierObjectId ehrId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria)
        {
            CheckSession(sessionId);
            EhrRecord ehr = FindEhr(ehrId);
            List<string[]> criteria = new List<string[]>();
            if (!string.IsNullOrEmpty(compositionCriteria))
                foreach (string criterion in Regex.Split(compositionCriteria, @"\s+and\s+", RegexOptions.IgnoreCase))
                {
                    Match m = Regex.Match(criterion, @"^\s*(.+?)\s*(!=|<=|>=|=|<|>)\s*'?(.*?)'?\s*$");
                    if (!m.Success)
                        throw new ArgumentException("Criterion " + criterion + " is not a comparison.");
                    criteria.Add(new string[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value });
                }

            List<object[]> rows = new List<object[]>();
            foreach (IVersion version in LatestTrunkVersions(ehr))
            {
                Composition composition = (Composition)version.Data;
                if (compositionArchetypeId != null && composition.ArchetypeNodeId != compositionArchetypeId.Value)
                    continue;
                if (!criteria.All(c => Holds(RmPath.Resolve(composition, c[0]), c[1], c[2])))
                    continue;
                rows.Add(compositionPaths.Select(p => RmPath.ResultValue(RmPath.Resolve(composition, p))).ToArray());
            }
            return ResultSet("CandidateCompositions", compositionPaths.Select(p => new ResultColumn { Path = p, Name = p }).ToArray(), rows);
        }

        static IEnumerable<IVersion> LatestTrunkVersions(EhrRecord ehr)
        {
            return ehr.Versions.Where(s => !s.Version.IsBranch && s.Version.Data is Composition).GroupBy(s => s.Version.OwnerId.Value).Select(g => g.Last().Version);
        }

        static bool Holds(object value, string op, string operand)
        {
            if (value == null)
                return op == "!=";
            int comparison = RmPath.Compare(value, operand);
            switch (op)
            {
                case "=": return comparison == 0;
                case "!=": return comparison != 0;
                case "<": return comparison < 0;
                case "<=": return comparison <= 0;
                case ">": return comparison > 0;
                default: return comparison >= 0;
            }
        }

        #endregion

        #region Queries

        public ResultSet RunAndRetrieveQuery(string sessionId, string queryStatement)
        {
            CheckSession(sessionId);
            return Run("Query", queryStatement);
        }

        /// <summary>
        /// Keeps the results in the session under queryId, to be retrieved in pages; returns how
        /// many there are.
        /// </summary>
        public int RunQuery(string SessionId, string queryId, string QueryStatement)
        {
            CheckSession(SessionId);
            ResultSet resultSet = Run(queryId, QueryStatement);
            results[SessionId + "/" + queryId] = new Results { Rows = resultSet };
            return resultSet.TotalResults;
        }

        /// <summary>
        /// The next maxResults rows; TotalResults tells how many were left before them, so
        /// asking for none tells whether any are left. A query with no results kept has none.
        /// </summary>
        public ResultSet RetreiveResults(string sessionId, string queryId, int maxResults)
        {
            CheckSession(sessionId);
            Results kept;
            if (!results.TryGetValue(sessionId + "/" + queryId, out kept))
                return ResultSet(queryId, null, new List<object[]>());
            ResultRow[] rows = kept.Rows.Rows;
            ResultSet page = new ResultSet();
            page.Name = queryId;
            page.Columns = kept.Rows.Columns;
            page.TotalResults = rows.Length - kept.Position;
            page.Rows = rows.Skip(kept.Position).Take(Math.Max(0, maxResults)).ToArray();
            kept.Position += page.Rows.Length;
            return page;
        }

        public void ReleaseResult(string sessionId, string queryId)
        {
            CheckSession(sessionId);
            results.Remove(sessionId + "/" + queryId);
        }

        /// <summary>
        /// Answers a query from the latest trunk compositions: the FROM chain binds each class
        /// (EHR, VERSION, COMPOSITION, and classes contained in a composition) to the stored
        /// objects of its archetype (a VERSION to the one its uid predicate names), the WHERE clause's comparisons filter the bindings, and the
        /// SELECT paths are read from them.
        /// </summary>
        ResultSet Run(string name, string queryStatement)
        {
            Query query = EqlParser.AQLSerializer.ReadXml(EqlParser.AQLSerializer.ToXml(queryStatement));
            List<PrimitiveClassExpr> chain = new List<PrimitiveClassExpr>();
            for (PrimitiveClassExpr c = query.From; c != null; c = c.Contains == null ? null : Contained(c.Contains.ClassExpr))
                chain.Add(c);
            string ehrUid = query.From.Predicate == null ? null : query.GetEhrUid();

            List<Dictionary<string, object>> bindings = new List<Dictionary<string, object>>();
            foreach (EhrRecord ehr in ehrs.Where(e => ehrUid == null || e.EhrId.Value == ehrUid))
                foreach (IVersion version in LatestTrunkVersions(ehr))
                    Bind(chain, 0, ehr, version, null, new Dictionary<string, object>(), bindings);

            List<IdentifiedPath> select = query.Select.Paths;
            List<object[]> rows = new List<object[]>();
            foreach (Dictionary<string, object> binding in bindings)
                if (query.Where == null || Holds(query.Where, binding))
                    rows.Add(select.Select(p => RmPath.ResultValue(Value(p, binding))).ToArray());
            return ResultSet(name, select.Select(p => new ResultColumn { Path = p.ToEhrPath(), Name = p.Name ?? p.ToEhrPath() }).ToArray(), rows);
        }

        static PrimitiveClassExpr Contained(ClassExpr classExpr)
        {
            PrimitiveClassExpr contained = classExpr as PrimitiveClassExpr;
            if (contained == null)
                throw new NotSupportedException("The EHR server answers a CONTAINS chain of single classes only.");
            return contained;
        }

        static void Bind(List<PrimitiveClassExpr> chain, int index, EhrRecord ehr, IVersion version, object container,
            Dictionary<string, object> binding, List<Dictionary<string, object>> bindings)
        {
            if (index == chain.Count)
            {
                bindings.Add(new Dictionary<string, object>(binding));
                return;
            }
            PrimitiveClassExpr c = chain[index];
            List<object> candidates = new List<object>();
            switch (c.ClassName.ToUpperInvariant())
            {
                case "EHR":
                    candidates.Add(ehr);
                    break;
                case "VERSION":
                    ComparablePredicateExpr uid = c.Predicate as ComparablePredicateExpr;
                    if (uid == null || version.Uid.Value == ((ValuePredicateOperand)uid.RightExpr).DataValue)
                        candidates.Add(version);
                    break;
                case "COMPOSITION":
                    Composition composition = (Composition)version.Data;
                    if (c.ArchetypeId == null || composition.ArchetypeNodeId == c.ArchetypeId)
                        candidates.Add(composition);
                    break;
                default:
                    candidates.AddRange(RmPath.Contained(container ?? version.Data, c.ClassName.ToUpperInvariant(), c.ArchetypeId));
                    break;
            }
            foreach (object candidate in candidates)
            {
                if (c.Identifier != null)
                    binding[c.Identifier] = candidate;
                Bind(chain, index + 1, ehr, version, candidate is EhrRecord || candidate is IVersion ? container : candidate, binding, bindings);
            }
        }

        static object Value(IdentifiedPath path, Dictionary<string, object> binding)
        {
            object root;
            if (!binding.TryGetValue(path.Identifier, out root))
                throw new ArgumentException("The query names no class " + path.Identifier + ".");
            string relative = path.ToEhrPath().Substring(path.Identifier.Length);
            return relative.Length == 0 ? root : RmPath.Resolve(root, relative);
        }

        static bool Holds(IdentifiedExpr expr, Dictionary<string, object> binding)
        {
            BinaryBooleanIdentifiedExpr binary = expr as BinaryBooleanIdentifiedExpr;
            if (binary != null)
            {
                bool left = Holds(binary.LeftExpr, binding), right = Holds(binary.RightExpr, binding);
                switch (binary.Type)
                {
                    case OperatorKind.Operator.op_and: return left && right;
                    case OperatorKind.Operator.op_or: return left || right;
                    case OperatorKind.Operator.op_xor: return left != right;
                }
            }
            UnaryBooleanIdentifiedExpr unary = expr as UnaryBooleanIdentifiedExpr;
            if (unary != null && unary.Type == OperatorKind.Operator.op_not)
                return !Holds(unary.Expression, binding);
            ComparableIdentifiedExpr comparison = expr as ComparableIdentifiedExpr;
            if (comparison != null)
            {
                object value = Value(comparison.LeftOperand, binding);
                ValueIdentifiedOperand operand = comparison.RightOperand as ValueIdentifiedOperand;
                ValueListOperand list = comparison.RightOperand as ValueListOperand;
                if (operand != null && comparison.Type != OperatorKind.Operator.op_matches)
                    return Holds(value, OperatorKind.StringValue(comparison.Type).Trim(), operand.DataValue);
                if (list != null && comparison.Type == OperatorKind.Operator.op_matches)
                    return value != null && list.List.OfType<ValueIdentifiedOperand>().Any(o => RmPath.Compare(value, o.DataValue) == 0);
            }
            throw new NotSupportedException("The EHR server answers comparisons with values, joined by and, or, xor and not; not " + expr + ".");
        }

        static ResultSet ResultSet(string name, ResultColumn[] columns, List<object[]> rows)
        {
            ResultSet resultSet = new ResultSet();
            resultSet.Name = name;
            resultSet.Columns = columns;
            resultSet.Rows = rows.Select(r => new ResultRow(r)).ToArray();
            resultSet.TotalResults = rows.Count;
            return resultSet;
        }

        #endregion
    }
}
