/*
 * Copies an openEHR v1 object model into the EhrClasses model: compositions, entries, item
 * structures, identifiers, party proxies and data values. Composition content is walked from the
 * top down. Each node is first added through the composition builder at a path string, the new
 * EhrClasses node is looked up at the returned path, and its children are built under that path
 * extended with segments such as "/items" or "[node id]". Most families of overloads are reached
 * through reflective dispatchers that choose the overload by runtime argument type. Each
 * dispatcher remembers the last method and argument it invoked, which stops a dispatcher from
 * selecting itself again, and each turns TargetInvocationException into ApplicationException.
 * Static entry points build single data values and other objects on a fresh builder that has no
 * composition builder, and the XML helpers serialize two compositions and compare them element by
 * element, skipping uid and archetype_details.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DesignByContract;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.Composition.Content.Navigation;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using Action = TalroTor.OpenEhrV1.Composition.Content.Entry.Action;
using COMPOSITION = EhrClasses.COMPOSITION;
using ENTRY = EhrClasses.ENTRY;
using ELEMENT = EhrClasses.ELEMENT;
using EHR_OBJECT = EhrClasses.EHR_OBJECT;
using CARE_ENTRY = EhrClasses.openEHR.CARE_ENTRY;
using OBSERVATION = EhrClasses.openEHR.OBSERVATION;
using EVALUATION = EhrClasses.openEHR.EVALUATION;
using INSTRUCTION = EhrClasses.openEHR.INSTRUCTION;
using ACTIVITY = EhrClasses.openEHR.ACTIVITY;
using ACTION = EhrClasses.openEHR.ACTION;
using ADMIN_ENTRY = EhrClasses.openEHR.ADMIN_ENTRY;
using HISTORY = EhrClasses.openEHR.Data_structures.HISTORY;
using ITEM_TREE = EhrClasses.openEHR.Data_structures.ITEM_TREE;
using ITEM_LIST = EhrClasses.openEHR.Data_structures.ITEM_LIST;
using ITEM_STRUCTURE = EhrClasses.openEHR.Data_structures.ITEM_STRUCTURE;
using ITEM_SINGLE = EhrClasses.openEHR.Data_structures.ITEM_SINGLE;
using ITEM_TABLE = EhrClasses.openEHR.Data_structures.ITEM_TABLE;
using iLocatable = EhrClasses.openEHR.Common.iLocatable;
using Link = EhrClasses.openEHR.Common.Link;
using ARCHETYPE_ID = EhrClasses.openEHR.Common.Generic.ARCHETYPE_ID;
using HIER_OBJECT_ID = EhrClasses.openEHR.Common.Generic.HIER_OBJECT_ID;
using LOCATABLE_REF = EhrClasses.openEHR.Common.Generic.LOCATABLE_REF;
using OBJECT_ID = EhrClasses.openEHR.Common.Generic.OBJECT_ID;
using OBJECT_REF = EhrClasses.openEHR.Common.Generic.OBJECT_REF;
using OBJECT_VERSION_ID = EhrClasses.openEHR.Common.Generic.OBJECT_VERSION_ID;
using PARTICIPATION = EhrClasses.openEHR.Common.Generic.PARTICIPATION;
using PARTY_IDENTIFIED = EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED;
using PARTY_PROXY = EhrClasses.openEHR.Common.Generic.PARTY_PROXY;
using PARTY_REF = EhrClasses.openEHR.Common.Generic.PARTY_REF;
using PARTY_RELATED = EhrClasses.openEHR.Common.Generic.PARTY_RELATED;
using PARTY_SELF = EhrClasses.openEHR.Common.Generic.PARTY_SELF;
using TEMPLATE_ID = EhrClasses.openEHR.Common.Generic.TEMPLATE_ID;
using TERMINOLOGY_ID = EhrClasses.openEHR.Common.Generic.TERMINOLOGY_ID;
using UID_BASED_ID = EhrClasses.openEHR.Common.Generic.UID_BASED_ID;
using DATA_VALUE = EhrClasses.openEHR.Data_types.DATA_VALUE;
using DV_CODED_TEXT = EhrClasses.openEHR.Data_types.DV_CODED_TEXT;
using DV_DATE_TIME = EhrClasses.openEHR.Data_types.DV_DATE_TIME;
using DV_DURATION = EhrClasses.openEHR.Data_types.DV_DURATION;
using DV_IDENTIFIER = EhrClasses.openEHR.Data_types.DV_IDENTIFIER;
using DV_MULTIMEDIA = EhrClasses.openEHR.Data_types.DV_MULTIMEDIA;
using DV_TEXT = EhrClasses.openEHR.Data_types.DV_TEXT;
using DV_PARSABLE = EhrClasses.openEHR.Data_types.DV_PARSABLE;
using DV_INTERVAL_DV_DATE_TIME = EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_DATE_TIME>;
using DV_INTERVAL_DV_DATE_TIME_CONSTRAINT = EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_GENERIC_INTERVAL<EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_DATE_TIME>;
using INSTRUCTION_DETAILS = EhrClasses.openEHR.WorkFlow.INSTRUCTION_DETAILS;
using ISM_TRANSITION = EhrClasses.openEHR.WorkFlow.ISM_TRANSITION;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    /// <summary>
    /// Holds the composition builder that creates and locates target nodes, plus two setters that
    /// copy element values and data values. Each instance also carries the loop-guard fields of its
    /// reflective dispatchers, so a fresh instance starts with no remembered call.
    /// </summary>
    internal class EhrClassesBuilder
    {
        /// <summary>
        /// Null when the instance is made through the protected constructor, as the static entry
        /// points do. Every composition, content, item-structure, item and locatable method
        /// dereferences it, so those methods work only on an instance made with the public
        /// constructor. Several methods also cast it to CompositionBuilder to reach
        /// EhrClassesComposition and ComposerItemAtPath, so any other ICompositionBuilder
        /// implementation fails at those casts with InvalidCastException.
        /// </summary>
        private TalroTor.OpenEhrV1.Composition.ICompositionBuilder compositionBuilder = null;
        private ElementSetter elementSetter = null;
        private DataValueSetter dataValueSetter = null;
    
		/// <summary>
		/// Creates the two value setters. The static data-value and object entry points use this
		/// constructor alone, and the public constructor chains to it, so every instance has both
		/// setters.
		/// </summary>
		protected EhrClassesBuilder()
        {
            this.elementSetter = new ElementSetter();
            this.dataValueSetter = new DataValueSetter();
        }
        
        public EhrClassesBuilder(TalroTor.OpenEhrV1.Composition.ICompositionBuilder compositionBuilder)
            : this()
        {
            this.compositionBuilder = compositionBuilder;
        }
        
        
        
        
		/// <summary>
		/// Entry point for a whole composition. The builder must already hold an EhrClasses
		/// composition whose ArchetypeID value equals the source composition's ArchetypeNodeId. A
		/// new instance bound to that builder then fills the composition, so the loop guards start
		/// empty for every call.
		/// </summary>
		public static void ToEhrClassesComposition(CompositionBuilder compositionBuilder, Composition composition)
        {
            Check.Require(compositionBuilder != null, "compositionBuilder must not be null.");
            Check.Require(composition != null, "composition must not be null.");
            Check.Require(compositionBuilder.EhrClassesComposition != null, "EhrClassesComposition must not be null.");
            Check.Require(compositionBuilder.EhrClassesComposition.ArchetypeID.Value == composition.ArchetypeNodeId, "composition archetype node id must be the same as EhrClassesComposition archetype Id");

			EhrClassesBuilder ehrClassesBuilder = new EhrClassesBuilder(compositionBuilder);
            ehrClassesBuilder.BuildComposition(composition);
        }
		
		

		
        /// <summary>
        /// The header is set first, because the later lookups of ehrClassesComposition and of its
        /// Context read what SetComposition and SetContext produce. Content items are then built in
        /// list order under "/content", each one dispatched by its runtime type.
        /// </summary>
        protected void BuildComposition(Composition composition)
        {
            compositionBuilder.SetComposition(composition.Name, composition.Language, 
                composition.Territory, composition.Composer);
            // The cast needs the concrete CompositionBuilder. The content methods later search
            // this same EhrClassesComposition object by path.
            COMPOSITION ehrClassesComposition = ((CompositionBuilder)compositionBuilder).EhrClassesComposition;
            BuildLocatable(ehrClassesComposition, composition);

            EventContext eventContext = composition.Context;
            // A missing source context also clears any context already on the target, so the
            // target never keeps a context that the source lacks.
            if (eventContext != null)
            {
                compositionBuilder.SetContext(eventContext.StartTime, 
                    eventContext.EndTime, eventContext.Setting, 
                    eventContext.HealthCareFacility);
                // Location is written straight onto the context that SetContext prepared. An empty
                // string counts as absent and leaves the existing value unchanged.
                if (!String.IsNullOrEmpty(eventContext.Location))
                {
        				    ehrClassesComposition.Context.Location = eventContext.Location;
                }
                // Any non-empty participation list stops the whole build with
                // NotImplementedException. An empty list is accepted.
                if (eventContext.Participations != null && eventContext.Participations.Count > 0)
                {
                    throw new NotImplementedException("participations not supported.");
                }
                if (eventContext.OtherContext != null)
                {
                    // The item-structure overload appends its own "[archetype node id]" to this
                    // path. For example, node id "at0001" gives "/context/other_context[at0001]".
                    BuildItemStructure("/context/other_context", eventContext.OtherContext);
                }
            }
            else
            {
                ehrClassesComposition.Context = null;
            }

            if (composition.Content != null && composition.Content.Count > 0)
            {
                string path = "/content";
                // Every top-level item receives the same "/content" path. The builder's Add
                // methods return the concrete path of each new node, and children are built under
                // that returned path.
                foreach (ContentItem contentItem in composition.Content)
                {
                    BuildContentItem(path, contentItem);
                }
            }
        }

        /// <summary>
        /// Loop-guard pair for the content-item dispatcher: the overload and the argument of the
        /// most recent reflective call. If the same overload is selected again for the very same
        /// item, the dispatcher throws instead of invoking it. The pair is not cleared when a call
        /// returns, so it compares only against the dispatch made just before.
        /// </summary>
        protected MethodInfo lastContentItemMethodRead = null;
        protected ContentItem lastContentItemRead = null;

		/// <summary>
		/// Sends a content item to the protected overload whose parameters exactly match (string,
		/// runtime type of the item). Because of ExactBinding, a subclass without its own overload
		/// is not routed to a base-type overload and ends in the 'not implemented' error. This
		/// method takes ContentItem itself, so it is found only for an item whose runtime type is
		/// exactly ContentItem, and the loop guard then stops the second self-call.
		/// </summary>
		protected void BuildContentItem(string path, ContentItem contentItem)
        {
            if (contentItem == null)
            {
                throw new ArgumentNullException("contentItem");
            }

            try
            {
                // path.GetType() is always string, so only the second parameter type varies.
                // BindingFlags.NonPublic limits the search to non-public overloads, and every
                // target overload is protected for that reason.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildContentItem",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { path.GetType(), contentItem.GetType() }, // Must be in the order of path, contentItemType
                    new ParameterModifier[1]);
                
                if (methodInfo != null)
                {
                    // Example: a Section dispatches to the Section overload, which dispatches each
                    // of its children. A child Observation selects a different overload, so the
                    // guard lets it through. Reaching the same overload with the same item twice
                    // in a row throws the looping error.
                    if (methodInfo != this.lastContentItemMethodRead
                        || contentItem != this.lastContentItemRead)
                    {
                        this.lastContentItemMethodRead = methodInfo;
                        this.lastContentItemRead = contentItem;
                        lastContentItemMethodRead.Invoke(this, new object[] { path, contentItem });
                    } else
                    {
                        throw new ApplicationException("The method 'BuildContentItem' with parameter type '"
                            + contentItem.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildContentItem' with parameter type '"
                        + contentItem.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (Exception ex)
            {
                // Exceptions from the invoked overload arrive wrapped in
                // TargetInvocationException. If the inner exception is an ApplicationException
                // that re-wraps an exception with the same message, as a nested dispatcher
                // produces, one layer is dropped. Trace: an Observation inside a Section throws X.
                // The inner dispatcher throws ApplicationException(X.Message, X). The outer catch
                // sees that and throws ApplicationException(X.Message, X) again, instead of
                // nesting three levels deep.
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                // Errors raised directly in the try block have no inner exception and are wrapped
                // once with their own message. These are the 'not implemented' and 'looping'
                // errors, or a NullReferenceException from a null path.
                throw new ApplicationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Copies the fields shared by all entries onto an EhrClasses entry that already exists:
        /// links, feeder audit, language, encoding, subject, provider, other participations and
        /// workflow id. Nested objects are created only when the target lacks them, so existing
        /// instances are reused and overwritten in place.
        /// </summary>
        protected void BuildEntry(ENTRY ehrClassesEntry, Entry entry)
        {
            Check.Require(entry != null, "entry must not be null.");
            Check.Require(ehrClassesEntry != null, "ehrClassesEntry must not be null or empty.");

            BuildLocatable(ehrClassesEntry, entry);
            if (ehrClassesEntry.Language == null)
            {
                // SetCodePhrase fills an existing CODE_PHRASE, so one is created first when it is
                // absent.
                ehrClassesEntry.Language = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
            }
            this.dataValueSetter.SetCodePhrase(ehrClassesEntry.Language, entry.Language);
            if (ehrClassesEntry.Encoding == null)
            {
                ehrClassesEntry.Encoding = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
            }
            this.dataValueSetter.SetCodePhrase(ehrClassesEntry.Encoding, entry.Encoding);

            // Subject is dispatched every time. A null source subject returns early inside
            // BuildPartyProxy. A null target subject with a non-null source fails on GetType, and
            // the caller receives that as an ApplicationException.
            BuildPartyProxy(ehrClassesEntry.Subject, entry.Subject);
            if (entry.Provider != null)
            {
                BuildPartyProxy(ehrClassesEntry.Provider, entry.Provider);
            }
            // New participations are appended and those already in the target list stay, so
            // running this twice on one target doubles the list.
            if (entry.OtherParticipations != null && entry.OtherParticipations.Count > 0)
            {
                if (ehrClassesEntry.OtherParticipations == null)
                    ehrClassesEntry.OtherParticipations = new System.Collections.Generic.List<PARTICIPATION>();
                foreach (Participation participation in entry.OtherParticipations)
                {
                    // Each participation is created with the entry as its owner and filled before
                    // it is added.
                    PARTICIPATION ehrClassparticipation = new PARTICIPATION(ehrClassesEntry);
                    BuildParticipation(ehrClassparticipation, participation);
                    ehrClassesEntry.OtherParticipations.Add(ehrClassparticipation);
                }
            }
            if (entry.WorkflowId != null)
            {
                if (ehrClassesEntry.WorkflowID == null)
                {
                    // CallCreateObjectRef chooses the target class from the source's runtime type
                    // (OBJECT_REF, PARTY_REF or LOCATABLE_REF) and returns it empty.
                    // BuildObjectRef then fills its namespace, type and id.
                    ehrClassesEntry.WorkflowID = CallCreateObjectRef(entry.WorkflowId);
                }
                BuildObjectRef(ehrClassesEntry.WorkflowID, entry.WorkflowId);
            }
        }

        /// <summary>
        /// Extends BuildEntry with the two care-entry fields. Protocol is built under the target
        /// entry's own Path plus "/protocol", so the entry must already be placed in the
        /// composition tree. The guideline id follows the same create-if-missing-then-fill pattern
        /// as the workflow id.
        /// </summary>
        protected void BuildCareEntry(CARE_ENTRY ehrClassesCareEntry, CareEntry careEntry)
        {
            Check.Require(careEntry != null, "careEntry must not be null.");
            Check.Require(ehrClassesCareEntry != null, "ehrClassesCareEntry must not be null or empty.");

            BuildEntry(ehrClassesCareEntry, careEntry);
            if (careEntry.Protocol != null)
            {
                string path = ehrClassesCareEntry.Path + "/protocol";
                BuildItemStructure(path, careEntry.Protocol);
            }
            if (careEntry.GuidelineId != null)
            {
                if (ehrClassesCareEntry.GuidelineID == null)
                {
                    ehrClassesCareEntry.GuidelineID = CallCreateObjectRef(careEntry.GuidelineId);
                }
                BuildObjectRef(ehrClassesCareEntry.GuidelineID, careEntry.GuidelineId);
            }
        }

        /// <summary>
        /// Adds the section through the builder and then builds each child under the returned path
        /// plus "/items". If AddSection returns P, every child goes to P + "/items". A child may
        /// itself be a Section, which recurses through the dispatcher.
        /// </summary>
        protected void BuildContentItem(string path, Section contentItem)
        {
            Check.Require(contentItem != null, "contentItem must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string sectionPath = compositionBuilder.AddSection(path, 
                contentItem.ArchetypeNodeId, contentItem.Name.Value);
            if (contentItem.Items != null && contentItem.Items.Count > 0)
            {
                string pathItems = sectionPath + "/items";
                foreach (TalroTor.OpenEhrV1.Composition.Content.ContentItem subContentItem in contentItem.Items)
                {
                    BuildContentItem(pathItems, subContentItem);
                }
            }
        }

        
        /// <summary>
        /// Adds the observation node and fetches it back by path, then copies the entry and
        /// care-entry fields. It then fills the HISTORY that AddObservation placed under the
        /// returned path plus "/data": period, duration, summary, events and origin. The history is
        /// used straight away through its Path and fields, so it must exist at that path.
        /// </summary>
        protected void BuildContentItem(string path, Observation contentItem)
        {
            Check.Require(contentItem != null, "contentItem must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string observationPath = compositionBuilder.AddObservation(path, 
                contentItem.ArchetypeNodeId, contentItem.Name);

            OBSERVATION ehrClassesObservation = 
                ((CompositionBuilder)compositionBuilder).ComposerItemAtPath(observationPath) as OBSERVATION;
            if (ehrClassesObservation == null)
            {
                // Raised when the node at the returned path is missing or is not an OBSERVATION.
                throw new NullReferenceException("ehrClassesObservation must not be null.");
            }
            BuildCareEntry(ehrClassesObservation, contentItem);

            string dataPath = observationPath + "/data";
            // Period and duration are copied into the DV_DURATION objects the history already
            // holds; they are not replaced.
            HISTORY ehrClassesHistory = 
                ((CompositionBuilder)compositionBuilder).EhrClassesComposition.ItemAtPath(dataPath) as HISTORY;
            if (contentItem.Data.Period != null)
            {
                dataValueSetter.SetDurationValue(ehrClassesHistory.Period, contentItem.Data.Period);
            }
            if (contentItem.Data.Duration != null)
            {
                dataValueSetter.SetDurationValue(ehrClassesHistory.Duration, contentItem.Data.Duration);
            }
            if (contentItem.Data.Summary != null)
            {
                string historyPath = ehrClassesHistory.Path;
                // The summary is built relative to the history's own Path, and the item-structure
                // overload then adds its node id to that path.
                string checkPath = historyPath + "/summary";
                
                BuildItemStructure(checkPath, contentItem.Data.Summary);
            }
            if (contentItem.Data.Events != null && contentItem.Data.Events.Count > 0)
            {
                foreach (Event<ItemStructure> eventObj in contentItem.Data.Events)
                {
                    // Each event is located by its archetype node id. For example, history path H
                    // and node id "at0002" give "H/events[at0002]". BuildEvent then adds the event
                    // there and continues with the path that AddPointEvent or AddIntervalEvent
                    // returns.
                    string eventPath = ehrClassesHistory.Path + "/events[" + eventObj.ArchetypeNodeId + "]";
                    
                    BuildEvent(eventPath, eventObj);
                }
            }

            
            // Origin is written only when it is absent or when its Value differs from the source,
            // so an unchanged origin leaves the target untouched. The source origin is read on
            // both branches, so it must be non-null.
            if( ehrClassesHistory.Origin == null)
            {
                ehrClassesHistory.Origin = new DV_DATE_TIME();
                dataValueSetter.SetDateTimeValue(ehrClassesHistory.Origin, contentItem.Data.Origin);
            }
            else if (ehrClassesHistory.Origin.Value != contentItem.Data.Origin.Value)
            {
                dataValueSetter.SetDateTimeValue(ehrClassesHistory.Origin, contentItem.Data.Origin);
                // this is done to mark the Origin as changed and requiring the write operation.
                ehrClassesHistory.Origin = ehrClassesHistory.Origin;
            }
        }

        /// <summary>
        /// Adds one history event, then builds its optional state and its required data. Any event
        /// that is not a PointEvent&lt;T&gt; is handled as an IntervalEvent&lt;T&gt;.
        /// </summary>
        protected void BuildEvent<T>(string path, TalroTor.OpenEhrV1.DataStructures.History.Event<T> eventObj)
            where T : ItemStructure
        {
            Check.Require(eventObj != null, "eventObj must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "contentItem must not be null.");

            PointEvent<T> pointEvent = eventObj as PointEvent<T>;
            string eventPath = null;
            
            if (pointEvent != null)
            {
                eventPath = compositionBuilder.AddPointEvent(path,
                    pointEvent.Name.Value, pointEvent.Time);
            }
            else
            {
                IntervalEvent<T> intervalEvent = eventObj as IntervalEvent<T>;
                // A positive sample count selects the AddIntervalEvent overload that records the
                // count. Zero or a negative count uses the overload without it.
                if (intervalEvent.SampleCount > 0)
                {
                    eventPath = compositionBuilder.AddIntervalEvent(path, intervalEvent.Name.Value,
                        intervalEvent.Time, intervalEvent.Width, 
                        intervalEvent.MathFunction, intervalEvent.SampleCount);
                }
                else
                {
                    eventPath = compositionBuilder.AddIntervalEvent(path, intervalEvent.Name.Value,
                        intervalEvent.Time, intervalEvent.Width,
                        intervalEvent.MathFunction);
                }
            }

            if (eventObj.State != null)
            {
                string statePath = eventPath + "/state";
                BuildItemStructure(statePath, eventObj.State);
            }

            // Data is always built, and BuildItemStructure throws ArgumentNullException when it is
            // null. State is skipped when absent.
            string dataPath = eventPath + "/data";
            BuildItemStructure(dataPath, eventObj.Data);
        }

                
		/// <summary>
		/// Same shape as the observation, without a history. It adds the node, checks that it is an
		/// EVALUATION, copies the care-entry fields, and builds the data structure under the
		/// returned path plus "/data". The data must be non-null.
		/// </summary>
		protected void BuildContentItem(string path, Evaluation contentItem)
        {
            Check.Require(contentItem != null, "contentItem must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string evaluationPath = compositionBuilder.AddEvaluation(path, 
                contentItem.ArchetypeNodeId, contentItem.Name.Value);
            EVALUATION ehrClassesEvaluation = 
                ((CompositionBuilder)compositionBuilder).EhrClassesComposition.ItemAtPath(evaluationPath) as EVALUATION;
            if (ehrClassesEvaluation == null)
            {
                throw new NullReferenceException("ehrClassesEvaluation must not be null.");
            }
            BuildCareEntry(ehrClassesEvaluation, contentItem);

            string dataPath = evaluationPath + "/data";
            BuildItemStructure(dataPath, contentItem.Data);            
        }

        /// <summary>
        /// The narrative text is passed to AddInstruction, so Narrative must be non-null. Each
        /// activity is then built at the instruction path plus "/activities[node id]".
        /// </summary>
        protected void BuildContentItem(string path, Instruction contentItem)
        {
            Check.Require(contentItem != null, "contentItem must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string instructionPath = compositionBuilder.AddInstruction(path,
                contentItem.ArchetypeNodeId, contentItem.Name.Value, contentItem.Narrative.Value);
            INSTRUCTION ehrClassesInstruction =
                ((CompositionBuilder)compositionBuilder).EhrClassesComposition.ItemAtPath(instructionPath) as INSTRUCTION;
            if (ehrClassesInstruction == null)
            {
                throw new NullReferenceException("ehrClassesInstruction must not be null.");
            }
            BuildCareEntry(ehrClassesInstruction, contentItem);
            
            if (contentItem.Activities != null && contentItem.Activities.Count > 0)
            {
                foreach (Activity activity in contentItem.Activities)
                {
                    string activityPath = instructionPath + "/activities[" + activity.ArchetypeNodeId + "]";
                    BuildActivity(activityPath, activity);
                }
            }
        }
		
        /// <summary>
        /// AddActivity receives the archetype node id of the activity's description, not of the
        /// activity itself, together with the action archetype id and the timing. The ACTIVITY is
        /// then fetched back, its links and feeder audit are copied, and the description is built
        /// under "/description".
        /// </summary>
        protected void BuildActivity(string path, Activity activity)
        {
            Check.Require(activity != null, "activity must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string activityPath = compositionBuilder.AddActivity(path,
                activity.Description.ArchetypeNodeId, activity.Name.Value, 
                activity.ActionArchetypeId, activity.Timing);
            ACTIVITY ehrClassesActivity =
                ((CompositionBuilder)compositionBuilder).EhrClassesComposition.ItemAtPath(activityPath) as ACTIVITY;
            if (ehrClassesActivity == null)
            {
                throw new NullReferenceException("ehrClassesActivity must not be null.");
            }
            BuildLocatable(ehrClassesActivity, activity);

            string itemStructurePath = activityPath + "/description";
            BuildItemStructure(itemStructurePath, activity.Description);
        }

        /// <summary>
        /// There are two AddAction overloads. When the description is itself an archetype root, the
        /// description's node id and only the ISM current state are passed. Otherwise the full ISM
        /// transition and the instruction details go to the builder. An action that carries
        /// instruction details throws NotSupportedException only after its care-entry fields and
        /// description are written, so the added node stays in the composition.
        /// </summary>
        protected void BuildContentItem(string path, Action contentItem)
        {
            Check.Require(contentItem != null, "contentItem must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string actionPath = null;
            if (contentItem.Description.IsArchetypeRoot)
            {
                actionPath = compositionBuilder.AddAction(path, contentItem.ArchetypeNodeId,
                    contentItem.Description.ArchetypeNodeId,
                    contentItem.Name.Value, contentItem.Time, contentItem.IsmTransition.CurrentState);
            } else
            {
                actionPath = compositionBuilder.AddAction(path, contentItem.ArchetypeNodeId,
                    contentItem.Name, contentItem.Time, contentItem.IsmTransition,
                    contentItem.InstructionDetails);
            }
            ACTION ehrClassesAction =
                ((CompositionBuilder)compositionBuilder).EhrClassesComposition.ItemAtPath(actionPath) as ACTION;
            if (ehrClassesAction == null)
            {
                throw new NullReferenceException("ehrClassesAction must not be null.");
            }
            BuildCareEntry(ehrClassesAction, contentItem);

            string descriptionPath = actionPath + "/description";
            BuildItemStructure(descriptionPath, contentItem.Description);

            if (contentItem.InstructionDetails != null)
            {
                throw new NotSupportedException();
            }
        }
                
		/// <summary>
		/// An admin entry is a plain entry: BuildEntry is used instead of BuildCareEntry, so there
		/// is no protocol or guideline id. The data structure is built under the returned path plus
		/// "/data".
		/// </summary>
		protected void BuildContentItem(string path, AdminEntry contentItem)
        {
            Check.Require(contentItem != null, "contentItem must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string adminEntryPath = compositionBuilder.AddAdminEntry(path, contentItem.ArchetypeNodeId, contentItem.Name.Value);
            ADMIN_ENTRY ehrClassesAdminEntry =
                ((CompositionBuilder)compositionBuilder).EhrClassesComposition.ItemAtPath(adminEntryPath) as ADMIN_ENTRY;
            if (ehrClassesAdminEntry == null)
            {
                throw new NullReferenceException("ehrClassesAdminEntry must not be null.");
            }
            BuildEntry(ehrClassesAdminEntry, contentItem);

            string dataPath = adminEntryPath + "/data";
            BuildItemStructure(dataPath, contentItem.Data);           
        }
		
		


        
        
        #region ItemStructure

        /// <summary>
        /// Loop-guard pair for the item-structure dispatcher, following the same rule as the
        /// content-item pair.
        /// </summary>
        protected ItemStructure lastItemStructureRead = null;
        protected MethodInfo lastItemStructureMethodRead = null;
        
        /// <summary>
        /// Sends an item structure to the ItemTree, ItemList, ItemSingle or ItemTable overload by
        /// exact runtime type. Each of those overloads appends "[archetype node id]" to the path it
        /// receives, so callers pass only the attribute path. A subclass of those four has no exact
        /// overload and gives the 'not implemented' error.
        /// </summary>
        protected void BuildItemStructure(string path, ItemStructure itemStructure)
        {
            if (itemStructure == null)
            {
                throw new ArgumentNullException("itemStructure");
            }

            try
            {
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildItemStructure",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { path.GetType(), itemStructure.GetType() }, // Must be in the order of path, itemStructureType
                    new ParameterModifier[1]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastItemStructureMethodRead
                        || itemStructure != this.lastItemStructureRead)
                    {
                        this.lastItemStructureMethodRead = methodInfo;
                        this.lastItemStructureRead = itemStructure;
                        
                        lastItemStructureMethodRead.Invoke(this, new object[] { path, itemStructure });
                    } else
                    {
                        throw new ApplicationException("The method 'BuildItemStructure' with parameter type '"
                            + itemStructure.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildItemStructure' with parameter type '"
                        + itemStructure.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }

        
        /// <summary>
        /// Names the tree at the bracketed path, fetches the ITEM_TREE, copies its links and feeder
        /// audit, and then builds each item under "/items". Example: path "/data" with node id
        /// "at0001" gives "/data[at0001]", and its children go to "/data[at0001]/items".
        /// </summary>
        protected void BuildItemStructure(string path, ItemTree itemStructure)
        {
            Check.Require(itemStructure != null, "itemStructure must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string itemTreePath = path + "[" + itemStructure.ArchetypeNodeId + "]";
            compositionBuilder.SetName(itemTreePath, itemStructure.Name);
            ITEM_TREE ehrClassesItemTree =
                ((CompositionBuilder)compositionBuilder).ComposerItemAtPath(itemTreePath) as ITEM_TREE;
            BuildLocatable(ehrClassesItemTree, itemStructure);
            if (itemStructure.Items != null && itemStructure.Items.Count > 0)
            {
                itemTreePath = itemTreePath + "/items";
                foreach (Item item in itemStructure.Items)
                {
                    BuildItem(itemTreePath, item);
                }
            }
        }

        /// <summary>
        /// Works like the tree case, but the foreach declares Element. Every list item is therefore
        /// cast to Element, and a Cluster in an item list raises InvalidCastException.
        /// </summary>
        protected void BuildItemStructure(string path, ItemList itemStructure)
        {
            Check.Require(itemStructure != null, "itemStructure must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string itemListPath = path + "[" + itemStructure.ArchetypeNodeId + "]";
            compositionBuilder.SetName(itemListPath, itemStructure.Name);
            ITEM_LIST ehrClassesItemList =
                ((CompositionBuilder)compositionBuilder).ComposerItemAtPath(itemListPath) as ITEM_LIST;
            BuildLocatable(ehrClassesItemList, itemStructure);
            if (itemStructure.Items != null && itemStructure.Items.Count > 0)
            {
                itemListPath = itemListPath + "/items";
                foreach (Element element in itemStructure.Items)
                {
                    BuildItem(itemListPath, element);
                }
            }
        }

        /// <summary>
        /// The node is checked in two steps, so the error says whether nothing of item-structure
        /// type was found or a different structure kind was. Both messages report the path without
        /// the bracket. The single item is built under "/item" and must be non-null.
        /// </summary>
        protected void BuildItemStructure(string path, ItemSingle itemStructure)
        {
            Check.Require(itemStructure != null, "itemStructure must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string itemSinglePath = path + "[" + itemStructure.ArchetypeNodeId + "]";
            compositionBuilder.SetName(itemSinglePath, itemStructure.Name);
            ITEM_STRUCTURE ehrClassesItemStructure =
                ((CompositionBuilder)compositionBuilder).ComposerItemAtPath(itemSinglePath) as ITEM_STRUCTURE;
            if (ehrClassesItemStructure == null)
            {
                throw new ApplicationException("ITEM_STRUCTURE expected at path: " + path);
            }
            ITEM_SINGLE ehrClassesItemSingle = ehrClassesItemStructure as ITEM_SINGLE;
            if (ehrClassesItemSingle == null)
            {
                throw new ApplicationException("ITEM_SINGLE expected at path: " + path);
            }
            BuildLocatable(ehrClassesItemSingle, itemStructure);
            itemSinglePath = itemSinglePath + "/item";
            BuildItem(itemSinglePath, itemStructure.Item);
        }
        
        /// <summary>
        /// Each row is a Cluster built under the table path plus "/rows". BuildItem(Cluster) then
        /// appends the row's node id, or uses the archetype-root overload when the row is a root.
        /// </summary>
        protected void BuildItemStructure(string path, ItemTable itemStructure)
        {
            Check.Require(itemStructure != null, "itemStructure must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string itemTablePath = path + "[" + itemStructure.ArchetypeNodeId + "]";
            compositionBuilder.SetName(itemTablePath, itemStructure.Name);
            ITEM_TABLE ehrClassesItemTable =
                ((CompositionBuilder)compositionBuilder).ComposerItemAtPath(itemTablePath) as ITEM_TABLE;
            BuildLocatable(ehrClassesItemTable, itemStructure);
            if (itemStructure.Rows != null && itemStructure.Rows.Count > 0)
            {
                foreach (Cluster item in itemStructure.Rows)
                {
                    string itemTableRowsPath = itemTablePath + "/rows";
                    BuildItem(itemTableRowsPath, item);
                }
            }
        }
        #endregion ItemStructure
        
                
        #region Item
        
        /// <summary>
        /// Loop-guard pair for the item dispatcher.
        /// </summary>
        protected Item lastItemRead = null;
        protected MethodInfo lastItemMethodRead = null;
        
        /// <summary>
        /// Sends an item to the Element or Cluster overload by exact runtime type. Only
        /// TargetInvocationException is caught here. The 'not implemented' and 'looping'
        /// ApplicationExceptions thrown in the try block therefore propagate unchanged, unlike in
        /// the content-item and item-structure dispatchers.
        /// </summary>
        protected void BuildItem(string path, OpenEhrV1.DataStructures.ItemStructure.Representation.Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item must not be null.");
            }

            try
            {
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildItem",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { path.GetType(), item.GetType() },
                    new ParameterModifier[2]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastItemMethodRead
                        || item != this.lastItemRead)
                    {
                        this.lastItemMethodRead = methodInfo;
                        this.lastItemRead = item;
                        
                        lastItemMethodRead.Invoke(this, new object[] { path, item });
                    } else
                    {
                        throw new ApplicationException("The method 'BuildItem' with parameter type '"
                            + item.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildItem' with parameter type '"
                        + item.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                // Unwraps the exception of the invoked overload. An ApplicationException that
                // already re-wraps an exception with the same message loses one layer, so nested
                // Cluster recursion keeps the cause chain short.
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }        
        
        /// <summary>
        /// Adds an element at the path plus "[node id]". It then fills either the element's value
        /// through ElementSetter or, when the value is null, its null_flavour attribute. A null
        /// value without a null flavour is an error, and the message includes the item's path from
        /// PathOfItem. Archetype-root elements are rejected.
        /// </summary>
        protected void BuildItem(string path, Element item)
        {
            Check.Require(item != null, "item must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

            string itemPath;
            if (!item.IsArchetypeRoot)
            {
                string elementPath = path + "[" + item.ArchetypeNodeId + "]";
                itemPath = compositionBuilder.AddElement(elementPath, item.Name);
            }
            else
            {
                throw new NotSupportedException("Not support Element archetype");
            }
            ELEMENT ehrClassesElement =
                ((CompositionBuilder)compositionBuilder).ComposerItemAtPath(itemPath) as ELEMENT;
            if (item.Value != null)
            {
                this.elementSetter.SetValue(ehrClassesElement, item.Value);
            }
            else
            {
                if (item.NullFlavour == null)
                {
                    throw new ApplicationException("item.NullFlavour must not be null when item.Value is null:\r\n"
                        + compositionBuilder.PathOfItem(item));
                }
                compositionBuilder.SetAttribute(itemPath + "/null_flavour", item.NullFlavour);
            }                

            
        }

        /// <summary>
        /// A cluster must have at least one item. A non-root cluster is added at the path plus
        /// "[node id]", and an archetype-root cluster passes its node id separately to AddCluster.
        /// Children are built under the returned path plus "/items" and may themselves be clusters,
        /// recursing through the dispatcher.
        /// </summary>
        protected void BuildItem(string path, Cluster item)
        {
            Check.Require(item != null, "item must not be null.");
            Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");
            Check.Require(item.Items != null, "Cluster (" + item.Name.Value + ") items must not be null");
            Check.Require(item.Items.Count > 0, "Cluster (" + item.Name.Value + ") items must not be empty.");

            string itemPath = null;
            if (!item.IsArchetypeRoot)
            {
                string clusterPath = path + "[" + item.ArchetypeNodeId + "]";
                itemPath = compositionBuilder.AddCluster(clusterPath, item.Name);
            }
            else
            {
                itemPath = compositionBuilder.AddCluster(path, item.ArchetypeNodeId, item.Name);            
            }
            
            foreach (Item innerItem in item.Items)
            {
                string itemsPath = itemPath + "/items";
                BuildItem(itemsPath, innerItem);
            }
        }
        #endregion Item
     
     
     
        
        #region ObjectId
        
        /// <summary>
        /// Loop-guard pair for the object-id dispatcher. Unlike most of the other guards, it
        /// compares the argument by reference.
        /// </summary>
        protected MethodInfo lastBuildObjectIdMethod = null;
        protected ObjectId lastObjectIdRead = null;
        
        /// <summary>
        /// Fills an existing id by dispatching on the exact runtime types of both the target and
        /// the source, such as (HIER_OBJECT_ID, HierObjectId). DeclaredOnly limits the search to
        /// overloads declared on the runtime class. A null source is ignored. A mismatched pair
        /// such as (HIER_OBJECT_ID, ObjectVersionId) gives 'not implemented', and
        /// BuildObjectRefBase first replaces an id of the wrong class to avoid that.
        /// </summary>
        protected void BuildObjectId(OBJECT_ID ehrClassObjectId, global::TalroTor.OpenEhrV1.Support.Identification.ObjectId objectId)
        {
            if (objectId == null)
            {
                return;
            }
            
            try
            {
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildObjectId",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { ehrClassObjectId.GetType(), objectId.GetType() },
                    new ParameterModifier[0]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastBuildObjectIdMethod
                        || !Object.ReferenceEquals(objectId, this.lastObjectIdRead))
                    {
                        this.lastBuildObjectIdMethod = methodInfo;
                        this.lastObjectIdRead = objectId;
                        
                        lastBuildObjectIdMethod.Invoke(this, new object[] { ehrClassObjectId, objectId });
                    } else
                    {
                        throw new ApplicationException("The method 'BuildObjectId' with parameter type '"
                            + objectId.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildObjectId' with parameter type '"
                        + objectId.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                // Only one level is unwrapped here: the inner exception becomes the cause
                // directly.
                if (ex.InnerException != null)
                {
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// The typed overloads copy only Value, plus Scheme for GENERIC_ID. The dispatcher reaches
        /// them only when the target class matches the source class.
        /// </summary>
        protected void BuildObjectId(OBJECT_VERSION_ID ehrClassesId, ObjectVersionId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            ehrClassesId.Value = openEhrId.Value;
        }

        protected void BuildObjectId(EhrClasses.openEHR.Common.Generic.GENERIC_ID ehrClassesObjectId, GenericId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrId must not be null.");
            Check.Require(ehrClassesObjectId != null, "ehrClassesObjectId must not be null.");
            ehrClassesObjectId.Scheme = openEhrId.Scheme;
            ehrClassesObjectId.Value = openEhrId.Value;
        }

        protected void BuildObjectId(HIER_OBJECT_ID ehrClassObjectId, HierObjectId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            ehrClassObjectId.Value = openEhrId.Value;
        }

        protected void BuildObjectId(TERMINOLOGY_ID ehrClassObjectId, TerminologyId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            ehrClassObjectId.Value = openEhrId.Value;
        }

        protected void BuildObjectId(ARCHETYPE_ID ehrClassObjectId, ArchetypeId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            ehrClassObjectId.Value = openEhrId.Value;
        }

        protected void BuildObjectId(TEMPLATE_ID ehrClassObjectId, TemplateId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            ehrClassObjectId.Value = openEhrId.Value;
        }
        #endregion ObjectId

        
        #region CreateObjectId

        /// <summary>
        /// Loop-guard pair for the id-creation dispatcher.
        /// </summary>
        protected MethodInfo lastCreateObjectIdMethod = null;
        protected ObjectId lastCreateObjectIdRead = null;
            
        // helper methon which extracts the exception
        protected OBJECT_ID CallCreateObjectId(ObjectId objectId)
        {
            Check.Require(objectId != null, "objectId must not be null.");
            
            try
            {
                // Selects the CreateObjectId overload by the exact runtime type of the source. An
                // ObjectVersionId yields an OBJECT_VERSION_ID and a HierObjectId yields a
                // HIER_OBJECT_ID, each carrying the source Value. A source type without its own
                // overload gives the 'not implemented' error.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("CreateObjectId",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { objectId.GetType() },
                    new ParameterModifier[0]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastCreateObjectIdMethod
                        || !Object.ReferenceEquals(objectId, this.lastCreateObjectIdRead))
                    {
                        this.lastCreateObjectIdMethod = methodInfo;
                        this.lastCreateObjectIdRead = objectId;
                        
                        return methodInfo.Invoke(this, new object[] { objectId }) as OBJECT_ID;
                    } else
                    {
                        throw new ApplicationException("The method 'CreateObjectId' with parameter type '"
                            + objectId.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'CreateObjectId' with parameter type '"
                        + objectId.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Each creation overload returns a new target id carrying the source value. GENERIC_ID
        /// also receives the scheme, through its constructor.
        /// </summary>
        protected OBJECT_VERSION_ID CreateObjectId(ObjectVersionId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            OBJECT_VERSION_ID ehrClassesId = new OBJECT_VERSION_ID();
            ehrClassesId.Value = openEhrId.Value;
            return ehrClassesId;
        }

        protected EhrClasses.openEHR.Common.Generic.GENERIC_ID CreateObjectId(GenericId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrId must not be null.");
            return new EhrClasses.openEHR.Common.Generic.GENERIC_ID(openEhrId.Scheme, openEhrId.Value);
        }

        protected HIER_OBJECT_ID CreateObjectId(HierObjectId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            return new HIER_OBJECT_ID(openEhrId.Value);
        }

        protected TERMINOLOGY_ID CreateObjectId(TerminologyId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            return new TERMINOLOGY_ID(openEhrId.Value);
        }

        protected ARCHETYPE_ID CreateObjectId(ArchetypeId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            return new ARCHETYPE_ID(openEhrId.Value);
        }

        protected TEMPLATE_ID CreateObjectId(TemplateId openEhrId)
        {
            Check.Require(openEhrId != null, "openEhrV1 ObjectVersionId must not be null.");
            return new TEMPLATE_ID(openEhrId.Value);
        }
        #endregion CreateObjectId



        #region ObjectRef
        
        /// <summary>
        /// Loop-guard pair for CallBuildObjectRef.
        /// </summary>
        protected MethodInfo lastBuildObjectRefMethod = null;
        protected ObjectRef lastObjectRefRead = null;

        // helper method which extracts the exception
        protected void CallBuildObjectRef(OBJECT_REF ehrClassesObjectRef, ObjectRef objectRef)
        {
            if (objectRef == null)
            {
                return;
            }

            try
            {
                // Dispatch uses the runtime types of both references, so the target must already
                // be of the class that matches the source. The pairs are OBJECT_REF with
                // ObjectRef, PARTY_REF with PartyRef and LOCATABLE_REF with LocatableRef. A null
                // target fails on GetType before the lookup.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildObjectRef",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { ehrClassesObjectRef.GetType(), objectRef.GetType() },
                    new ParameterModifier[0]);

                if (methodInfo != null)
                {
                    if (methodInfo != this.lastBuildObjectRefMethod
                        || objectRef != this.lastObjectRefRead)
                    {
                        this.lastBuildObjectRefMethod = methodInfo;
                        this.lastObjectRefRead = objectRef;

                        lastBuildObjectRefMethod.Invoke(this, new object[] { ehrClassesObjectRef, objectRef });
                    }
                    else
                    {
                        throw new ApplicationException("The method 'BuildObjectRef' with parameter type '"
                            + objectRef.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildObjectRef' with parameter type '"
                        + objectRef.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }

        // common code of all BuildObjectRef overloads
        protected void BuildObjectRefBase(OBJECT_REF ehrClassesObjectRef, ObjectRef objectRef)
        {
            // Copies namespace and type, then makes sure the id has the class that matches the
            // source id before filling it. Example: the target Id is a HIER_OBJECT_ID and the
            // source Id is an ObjectVersionId. CallCreateObjectId returns an OBJECT_VERSION_ID,
            // its type differs, so it replaces the old id, and BuildObjectId then copies the
            // value. When the classes already match, the existing id object is kept and only its
            // value is overwritten. The target's current Id must be non-null because its GetType
            // is read.
            Check.Require(ehrClassesObjectRef != null, "ehrClassesObjectRef must not be null");
            ehrClassesObjectRef.NameSpace = objectRef.Namespace;
            ehrClassesObjectRef.Type = objectRef.Type;

            OBJECT_ID convertedEhrClassesId = CallCreateObjectId(objectRef.Id);
            if (ehrClassesObjectRef.Id.GetType() != convertedEhrClassesId.GetType())
            {
                ehrClassesObjectRef.Id = convertedEhrClassesId;
            }
            BuildObjectId(ehrClassesObjectRef.Id, objectRef.Id);
        }

        /// <summary>
        /// Direct overloads, used where the static types are known. A null source leaves the target
        /// unchanged.
        /// </summary>
        protected void BuildObjectRef(OBJECT_REF ehrClassesObjectRef, ObjectRef objectRef)
        {
            if (objectRef == null)
            {
                return;
            }
            BuildObjectRefBase(ehrClassesObjectRef, objectRef);
        }

        protected void BuildObjectRef(PARTY_REF ehrClassesObjectRef, PartyRef objectRef)
        {
            if (objectRef == null)
            {
                return;
            }
            BuildObjectRefBase(ehrClassesObjectRef, objectRef);
        }

        protected void BuildObjectRef(LOCATABLE_REF ehrClassesObjectRef, LocatableRef objectRef)
        {
            if (objectRef == null)
            {
                return;
            }
            BuildObjectRefBase(ehrClassesObjectRef, objectRef);
            // The base step stored the id through the OBJECT_REF view. Here it is assigned again
            // through the LOCATABLE_REF property as a UID_BASED_ID, which is null when the
            // converted id is not a UID_BASED_ID. The path is copied after that.
            ehrClassesObjectRef.Id = ((OBJECT_REF)ehrClassesObjectRef).Id as UID_BASED_ID;
            ehrClassesObjectRef.Path = objectRef.Path;
        }

        #endregion ObjectRef


        #region CreateObjectRef

        /// <summary>
        /// Loop-guard pair for CallCreateObjectRef.
        /// </summary>
        protected MethodInfo lastCreateObjectRefMethod = null;
        protected ObjectRef lastCreateObjectRefRead = null;

        // helper methon which extracts the exception
        protected OBJECT_REF CallCreateObjectRef(ObjectRef objectRef)
        {
            Check.Require(objectRef != null, "objectRef must not be null.");

            try
            {
                // Exact runtime-type dispatch decides which empty reference class is created.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("CreateObjectRef",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { objectRef.GetType() },
                    new ParameterModifier[0]);

                if (methodInfo != null)
                {
                    if (methodInfo != this.lastCreateObjectRefMethod
                        || objectRef != this.lastCreateObjectRefRead)
                    {
                        this.lastCreateObjectRefMethod = methodInfo;
                        this.lastCreateObjectRefRead = objectRef;

                        return methodInfo.Invoke(this, new object[] { objectRef }) as OBJECT_REF;
                    }
                    else
                    {
                        throw new ApplicationException("The method 'CreateObjectRef' with parameter type '"
                            + objectRef.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'CreateObjectRef' with parameter type '"
                        + objectRef.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// The creation overloads use their argument only for its type and return an empty
        /// reference. BuildObjectRef fills the namespace, type and id later.
        /// </summary>
        protected OBJECT_REF CreateObjectRef(ObjectRef objectRef)
        {
            OBJECT_REF ehrClassObjectRef = new OBJECT_REF();
            return ehrClassObjectRef;
        }
        
        protected PARTY_REF CreateObjectRef(PartyRef objectRef)
        {
            PARTY_REF ehrClassObjectRef = new PARTY_REF();
            return ehrClassObjectRef;
        }
        
        protected LOCATABLE_REF CreateObjectRef(LocatableRef objectRef)
        {
            LOCATABLE_REF ehrClassObjectRef = new LOCATABLE_REF();
            return ehrClassObjectRef;
        }
        #endregion CreateObjectRef
        
        
        /// <summary>
        /// Links and feeder audit are handed to the composition builder together with the target's
        /// Path. The target must therefore be an EHR_OBJECT already placed in the tree. The name
        /// and archetype node id are not set here; they are passed to the Add and SetName calls
        /// instead.
        /// </summary>
        protected void BuildLocatable(iLocatable ehrClassLocatable, Locatable locatable)
        {
            Check.Require(ehrClassLocatable != null, "ehrClassLocatable must not be null.");
            Check.Require(locatable != null, "locatable must not be null.");

            string locatablePath = ((EHR_OBJECT)ehrClassLocatable).Path;
            if (locatable.Links != null && locatable.Links.Count > 0)
            {
                foreach (TalroTor.OpenEhrV1.Common.Archetyped.Link link in locatable.Links)
                {
                    this.compositionBuilder.AddLink(locatablePath, link);
                }
            }
            if (locatable.FeederAudit != null)
            {
                this.compositionBuilder.SetFeederAudit(locatablePath, locatable.FeederAudit);   
            }
        }

                
        #region Link
        
        /// <summary>
        /// Copies the meaning, type and target URI of a link. For both meaning and type, a coded
        /// source replaces the target with a new DV_CODED_TEXT before filling it. Plain text is
        /// written into the existing target value, which must therefore already exist.
        /// </summary>
        protected void BuildLink(Link ehrClassLink, TalroTor.OpenEhrV1.Common.Archetyped.Link link)
        {
            Check.Require(ehrClassLink != null, "ehrClassLink must not be null.");
            Check.Require(link != null, "link must not be null.");
            
            DvCodedText dvCodedText = link.Meaning as DvCodedText;
            if (dvCodedText == null)
            {
                this.dataValueSetter.SetTextValue(ehrClassLink.Meaning, link.Meaning);
            }
            else
            {
                ehrClassLink.Meaning = new DV_CODED_TEXT();
                this.dataValueSetter.SetCodedValue(ehrClassLink.Meaning as DV_CODED_TEXT, dvCodedText);
            }
            
            dvCodedText = link.Type as DvCodedText;
            if (dvCodedText == null)
            {
                this.dataValueSetter.SetTextValue(ehrClassLink.Type, link.Type);
            }
            else
            {
                ehrClassLink.Type = new DV_CODED_TEXT();
                this.dataValueSetter.SetTextValue(ehrClassLink.Type, dvCodedText);                
            }
            this.dataValueSetter.SetUriValue(ehrClassLink.Target, link.Target);
        }
        #endregion Link

        #region BuildDataValue



        /// <summary>
        /// Static entry point for a single data value. It runs on a fresh builder made with the
        /// protected constructor, so no composition builder is present and the loop guards start
        /// empty.
        /// </summary>
        public static void BuildDataValue(DATA_VALUE ehrClassesDataValue,
            DataValue dataValue)
        {
            EhrClassesBuilder ehrClassesBuilder = new EhrClassesBuilder();
            ehrClassesBuilder.CallBuildDataValue(ehrClassesDataValue, dataValue);
        }

        /// <summary>
        /// Returns an empty EhrClasses value whose class and constraint match the source's runtime
        /// type. The source content is not copied; BuildDataValue does that.
        /// </summary>
        public static DATA_VALUE CreateEhrClassesDataValue(DataValue dataValue)
        {
            EhrClassesBuilder ehrClassesBuilder = new EhrClassesBuilder();
            return ehrClassesBuilder.CallEhrClassesDataValue(dataValue);
        }


        // helper method which extracts the exception
        protected void CallBuildDataValue(DATA_VALUE ehrClassesDataValue, DataValue dataValue)
        {
            // After the null checks, the copy is passed to DataValueSetter.SetDataValue without
            // any reflection.
            Check.Require(ehrClassesDataValue != null, "ehrClassesDataValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            this.dataValueSetter.SetDataValue(ehrClassesDataValue, dataValue);
        }


        /// <summary>
        /// Loop-guard pair for the data-value creation dispatcher.
        /// </summary>
        protected DataValue lastDataValueRead1 = null;
        protected MethodInfo lastDataValueMethodRead1 = null;
        
        // helper method which extracts the exception
        protected DATA_VALUE CallEhrClassesDataValue(DataValue dataValue)
        {
            if (dataValue == null)
            {
                throw new ArgumentNullException("datavalue");
            }  

            try
            {
                // Instance together with NonPublic finds only the protected creation overloads,
                // never the public static CreateEhrClassesDataValue(DataValue), so the static
                // entry point cannot be dispatched back to itself. ExactBinding makes a
                // DvCodedText select its own overload rather than the DvText one.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("CreateEhrClassesDataValue",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { dataValue.GetType() },
                    new ParameterModifier[0]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastDataValueMethodRead1
                        || dataValue != this.lastDataValueRead1)
                    {
                        this.lastDataValueMethodRead1 = methodInfo;
                        this.lastDataValueRead1 = dataValue;
                        
                        return methodInfo.Invoke(this, new object[] { dataValue }) as DATA_VALUE;
                    } else
                    {
                        throw new ApplicationException("The method 'CreateEhrClassesDataValue' with parameter type '"
                            + dataValue.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'CreateEhrClassesDataValue' with parameter type '"
                        + dataValue.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }       
        #endregion BuildDataValue

        #region CreateEhrClassesDataValue
        /// <summary>
        /// The creation overloads return empty shells that hold the constraint object their target
        /// class takes, and DataValueSetter fills the values later. DvDate, DvTime and DvDateTime
        /// all map to DV_DATE_TIME.
        /// </summary>
        protected EhrClasses.openEHR.Data_types.CODE_PHRASE CreateEhrClassesDataValue(CodePhrase dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.CODE_PHRASE ehrClassesCodePhrase = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
            return ehrClassesCodePhrase;
        }
        
        protected EhrClasses.openEHR.Data_types.DV_IDENTIFIER CreateEhrClassesDataValue(DvIdentifier dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_IDENTIFIER ehrClassesIdentifier = new EhrClasses.openEHR.Data_types.DV_IDENTIFIER(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_IDENTIFIER());
            return ehrClassesIdentifier;
        }
        
        protected EhrClasses.openEHR.Data_types.DV_TEXT CreateEhrClassesDataValue(DvText dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_TEXT ehrClassesText = new EhrClasses.openEHR.Data_types.DV_TEXT(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT(EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT.TextConstraintType.Text));
            return ehrClassesText;
        }
        
        protected EhrClasses.openEHR.Data_types.DV_CODED_TEXT CreateEhrClassesDataValue(DvCodedText dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_CODED_TEXT ehrClassesConstrainedText = new EhrClasses.openEHR.Data_types.DV_CODED_TEXT(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT(EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT.TextConstraintType.Coded));
            return ehrClassesConstrainedText;
        }
        
        protected EhrClasses.openEHR.Data_types.DV_DATE_TIME CreateEhrClassesDataValue(DvDateTime dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            DV_DATE_TIME ehrClassesDateTime = new DV_DATE_TIME(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_DATE_TIME());
            return ehrClassesDateTime;
        }
        
        protected EhrClasses.openEHR.Data_types.DV_DATE_TIME CreateEhrClassesDataValue(DvDate dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesDateTime = new EhrClasses.openEHR.Data_types.DV_DATE_TIME(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_DATE_TIME());
            return ehrClassesDateTime;
        }
        
        protected EhrClasses.openEHR.Data_types.DV_DATE_TIME CreateEhrClassesDataValue(DvTime dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesDateTime = new EhrClasses.openEHR.Data_types.DV_DATE_TIME(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_DATE_TIME());
            return ehrClassesDateTime;
        }
        
        protected DV_MULTIMEDIA CreateEhrClassesDataValue(DvMultimedia dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_MULTIMEDIA ehrClassesMultimedia = new EhrClasses.openEHR.Data_types.DV_MULTIMEDIA(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_MULTIMEDIA());
            return ehrClassesMultimedia;
        }
        
        protected DV_PARSABLE CreateEhrClassesDataValue(DvParsable dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            EhrClasses.openEHR.Data_types.DV_PARSABLE ehrClassesParsable = new EhrClasses.openEHR.Data_types.DV_PARSABLE();
            return ehrClassesParsable;
        }
        
        protected DV_DURATION CreateEhrClassesDataValue(DvDuration dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            DV_DURATION ehrClassesDuration = new DV_DURATION(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_DURATION());
            return ehrClassesDuration;
        }
        
        protected DV_INTERVAL_DV_DATE_TIME CreateEhrClassesDataValue(DvInterval<DvDateTime> dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            return new DV_INTERVAL_DV_DATE_TIME(
                new DV_INTERVAL_DV_DATE_TIME_CONSTRAINT(
                    new DV_INTERVAL_DV_DATE_TIME_CONSTRAINT()));
        }
        #endregion CreateEhrClassesDataValue




        #region BuildParticipation

        /// <summary>
        /// Fills a participation's performer, function, mode and optional time, reusing existing
        /// target objects where they fit.
        /// </summary>
        protected void BuildParticipation(PARTICIPATION ehrClassesParticipation, Participation participation)
        {
            Check.Require(ehrClassesParticipation != null, "ehrClassesParticipation must not be null.");
            Check.Require(participation != null, "participation must not be null.");
            Check.Require(participation.Performer != null, "participation performer must not be null");
            Check.Require(participation.Function != null, "participation function must not be null");
            Check.Require(participation.Mode != null, "participation mode must not be null");

            // CreateEhrClassesObject routes a PartyProxy to CreatePartyProxy, which gives
            // PARTY_RELATED, PARTY_SELF, PARTY_IDENTIFIED or PARTY_PROXY for the source's kind.
            // The existing performer is replaced when it is null or of another class. That is
            // needed because BuildPartyProxy dispatches on the exact pair of runtime types: a
            // PARTY_IDENTIFIED target with a PartyRelated source would find no overload.
            PARTY_PROXY converterPerformer = CreateEhrClassesObject(participation.Performer) as PARTY_PROXY;
            if (ehrClassesParticipation.Performer == null
                || ehrClassesParticipation.Performer.GetType()
                    != converterPerformer.GetType())
            {
                ehrClassesParticipation.Performer = converterPerformer;
            }
            BuildPartyProxy(ehrClassesParticipation.Performer, participation.Performer);
            
            // Function is created through this instance's dispatcher but filled by a second, fresh
            // builder whose loop-guard fields start empty.
            EhrClassesBuilder sizeDataValueBuilder = new EhrClassesBuilder();
            if (ehrClassesParticipation.Function == null)
            {
                ehrClassesParticipation.Function = 
                    this.CallEhrClassesDataValue(participation.Function) as DV_TEXT;
            }
            sizeDataValueBuilder.CallBuildDataValue(ehrClassesParticipation.Function, participation.Function);
            
            if (ehrClassesParticipation.Mode == null)
            {
                // Mode is created from the overload that the compiler chooses for the declared
                // type of participation.Mode, and is then filled as a coded value.
                ehrClassesParticipation.Mode = this.CreateEhrClassesDataValue(participation.Mode);
            }
            this.dataValueSetter.SetCodedValue(ehrClassesParticipation.Mode, participation.Mode);
            
            if (participation.Time != null)
            {
                if (ehrClassesParticipation.Time == null)
                {
                    // Time is created when missing and filled through the static BuildDataValue,
                    // which again runs on a fresh builder.
                    ehrClassesParticipation.Time = this.CreateEhrClassesDataValue(participation.Time);
                }
                BuildDataValue(ehrClassesParticipation.Time, participation.Time);
            }
        }
        #endregion BuildParticipation

        #region CreatePartyProxy
        /// <summary>
        /// Order matters: PartyRelated derives from PartyIdentified, so it is tested first.
        /// Unknown proxy kinds become a plain PARTY_PROXY.
        /// </summary>
        protected EhrClasses.openEHR.Common.Generic.PARTY_PROXY CreatePartyProxy(PartyProxy partyProxy)
        {
            EhrClasses.openEHR.Common.Generic.PARTY_PROXY ehrClassePartyProxy;

            
            
            if (partyProxy is PartyRelated)
            {
                ehrClassePartyProxy = new EhrClasses.openEHR.Common.Generic.PARTY_RELATED();
            }
            else if (partyProxy is PartySelf)
            {
                ehrClassePartyProxy = new EhrClasses.openEHR.Common.Generic.PARTY_SELF();
            }
            else if (partyProxy is PartyIdentified)
            {
                ehrClassePartyProxy = new EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED();
            }
            else
            {
                ehrClassePartyProxy = new EhrClasses.openEHR.Common.Generic.PARTY_PROXY();
            }

            return ehrClassePartyProxy;
        }
        #endregion CreatePartyProxy


        #region BuildPartyProxy

        /// <summary>
        /// Loop-guard pair for the party-proxy dispatcher.
        /// </summary>
        protected PartyProxy lastPartyProxyRead = null;
        protected MethodInfo lastPartyProxyMethodRead = null;
        
        /// <summary>
        /// Fills a party proxy by dispatching on the exact runtime types of target and source, so
        /// the target class must match the source kind, as BuildParticipation arranges. A null
        /// source returns at once. A null target makes GetType throw, and the catch turns that into
        /// an ApplicationException. All the typed overloads share BuildPartyProxyBase for the
        /// external reference.
        /// </summary>
        protected void BuildPartyProxy(PARTY_PROXY ehrClassesPartyProxy, PartyProxy partyProxy)
        {
            if (partyProxy == null)
            {
                return;
            }
            
            try
            {
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildPartyProxy",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding,
                    Type.DefaultBinder,
                    new[] { ehrClassesPartyProxy.GetType(), partyProxy.GetType() },
                    new ParameterModifier[1]);

                if (methodInfo != null)
                {
                    if (methodInfo != this.lastPartyProxyMethodRead
                        || partyProxy != this.lastPartyProxyRead)
                    {
                        this.lastPartyProxyMethodRead = methodInfo;
                        this.lastPartyProxyRead = partyProxy;

                        lastPartyProxyMethodRead.Invoke(this, new object[] { ehrClassesPartyProxy, partyProxy });
                    }
                    else
                    {
                        throw new ApplicationException("The method 'BuildPartyProxy' with parameter type '"
                            + partyProxy.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildPartyProxy' with parameter type '"
                        + partyProxy.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (Exception ex)
            {
                // Same unwrapping as the content-item dispatcher. Errors raised before Invoke
                // carry no inner exception and are wrapped once.
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }

        // common code of all BuildPartyProxy overloads
        protected void BuildPartyProxyBase(PARTY_PROXY ehrClassesPartyProxy, PartyProxy partyProxy)
        {
            // The external reference is copied only when the source has one. An existing target
            // reference is reused, and one is created as a PARTY_REF only when absent.
            if (partyProxy.ExternalRef != null)
            {
                if (ehrClassesPartyProxy.ExternalRef == null)
                {
                    ehrClassesPartyProxy.ExternalRef = new EhrClasses.openEHR.Common.Generic.PARTY_REF();
                }
                BuildObjectRef(ehrClassesPartyProxy.ExternalRef, partyProxy.ExternalRef);
            }
        }

        /// <summary>
        /// Sets the name and the external reference, then appends one new DV_IDENTIFIER for each
        /// source identifier, filled through the static BuildDataValue. Identifiers already on the
        /// target are not removed, so repeated builds add them again.
        /// </summary>
        protected void BuildPartyProxy(PARTY_IDENTIFIED ehrClassesPartyProxy, PartyIdentified partyProxy)
        {
            if (partyProxy == null)
            {
                return;
            }
            
            if (ehrClassesPartyProxy == null)
            {
                ehrClassesPartyProxy = new EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED(partyProxy.Name);
            }
            else
            {
                ehrClassesPartyProxy.Name = partyProxy.Name;
            }


            BuildPartyProxyBase(ehrClassesPartyProxy, partyProxy);
            if( partyProxy.Identifiers != null && partyProxy.Identifiers.Count > 0)
            {
                foreach(DvIdentifier identifier in partyProxy.Identifiers)
                {
                    EhrClasses.openEHR.Data_types.DV_IDENTIFIER ehrClassesIdentifier = new EhrClasses.openEHR.Data_types.DV_IDENTIFIER(new EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_IDENTIFIER());
                    BuildDataValue(ehrClassesIdentifier, identifier);
                    ehrClassesPartyProxy.AddIdentifier(ehrClassesIdentifier);
                }
            }
        }

        /// <summary>
        /// A PARTY_SELF has no fields of its own beyond the external reference.
        /// </summary>
        protected void BuildPartyProxy(PARTY_SELF ehrClassesPartyProxy, PartySelf partyProxy)
        {
            if (partyProxy == null)
            {
                return;
            }
            
            if (ehrClassesPartyProxy == null)
            {
                ehrClassesPartyProxy = new EhrClasses.openEHR.Common.Generic.PARTY_SELF();
            }
            
            BuildPartyProxyBase(ehrClassesPartyProxy, partyProxy);
        }

        /// <summary>
        /// A related party needs an existing target. The identified-party part is called directly
        /// rather than through the dispatcher, so the loop guard does not see it. The relationship
        /// is then always replaced by a new DV_CODED_TEXT and filled from the source, whose
        /// relationship must be non-null.
        /// </summary>
        protected void BuildPartyProxy(PARTY_RELATED ehrClassesPartyProxy, PartyRelated partyProxy)
        {
            if (partyProxy == null)
            {
                return;
            }
            
            if (ehrClassesPartyProxy == null)
            {
                throw new ArgumentNullException("ehrClassesPartyProxy must not be null.");
            }

            BuildPartyProxy(ehrClassesPartyProxy as PARTY_IDENTIFIED, partyProxy as PartyIdentified);
            ehrClassesPartyProxy.Relationship = new EhrClasses.openEHR.Data_types.DV_CODED_TEXT();
            BuildDataValue(ehrClassesPartyProxy.Relationship, partyProxy.Relationship);
        }
        #endregion BuildPartyProxy

        #region BuildInstructionDetails
        
        /// <summary>
        /// Creates the instruction reference as a LOCATABLE_REF when it is missing, fills it, and
        /// copies the activity id. Workflow details are rejected, but only after the other fields
        /// have been written.
        /// </summary>
        protected void BuildInstructionDetails(INSTRUCTION_DETAILS ehrClassesInstructionDetails,
            InstructionDetails instructionDetails)
        {
            Check.Require(ehrClassesInstructionDetails != null, "ehrClassesInstructionDetails must not be null.");
            Check.Require(instructionDetails != null, "instructionDetails must not be null.");
            if (ehrClassesInstructionDetails.InstructionId == null)
            {
                ehrClassesInstructionDetails.InstructionId = new LOCATABLE_REF();
            }
            BuildObjectRef(ehrClassesInstructionDetails.InstructionId, instructionDetails.InstructionId);
            ehrClassesInstructionDetails.ActivityID = instructionDetails.ActivityId;
            if (instructionDetails.WfDetails != null)
            {
                throw new NotImplementedException("WfDetails is not implemented");
            }
        }
        #endregion BuildInstructionDetails
        
        #region BuildISM_TRANSITION
        /// <summary>
        /// The current state is not copied as coded text. Its code string is mapped through
        /// ISM_TRANSITION.GetInstructionState, so the source must carry a defining code. Transition
        /// and careflow step are optional coded texts, filled in place or created when missing. The
        /// careflow step is built in a local and assigned back to the property even when the
        /// existing object was reused.
        /// </summary>
        protected void BuildIsmTransition(ISM_TRANSITION ehrClassesIsmTransition,
            IsmTransition ismTransition)
        {
            Check.Require(ehrClassesIsmTransition != null, "ehrClassesIsmTransition must not be null.");
            Check.Require(ismTransition != null, "ismTransition must not be null.");
            Check.Require(ismTransition.CurrentState != null, "ismTransition.CurrentState must not be null.");
            ehrClassesIsmTransition.CurrentState =
                ISM_TRANSITION.GetInstructionState(
                    ismTransition.CurrentState.DefiningCode.CodeString);
            if (ismTransition.Transition != null)
            {
                if (ehrClassesIsmTransition.Transition == null)
                {
                    ehrClassesIsmTransition.Transition = new DV_CODED_TEXT();
                }
                this.dataValueSetter.SetCodedValue(ehrClassesIsmTransition.Transition, ismTransition.Transition);
            }
            if (ismTransition.CareflowStep != null)
            {
                DV_CODED_TEXT ehrClassesCareflowStep = ehrClassesIsmTransition.CareFlowStep;
                if (ehrClassesCareflowStep == null)
                {
                    ehrClassesCareflowStep = new DV_CODED_TEXT();
                }
                this.dataValueSetter.SetCodedValue(ehrClassesCareflowStep, ismTransition.CareflowStep);
                ehrClassesIsmTransition.CareFlowStep = ehrClassesCareflowStep;
            }
        }
        #endregion BuildISM_TRANSITION



        // quality controller method of UNIT_TESTs
        public void AreSame(string result, string expectedComposition)
        {
            // Parses both XML strings with the shared reader settings and moves each reader to its
            // root element.
            Check.Require(!String.IsNullOrEmpty(result), "ehrtypesInstance must not be null or empty.");
            Check.Require(!String.IsNullOrEmpty(expectedComposition), "openEhrV1Instance must not be null or empty.");

            XmlReaderSettings readerSettings = this.GetReaderSettings();
            XmlReader ehrTypeReader = XmlReader.Create(new StringReader(result), readerSettings);
            XmlReader openEhrV1Reader = XmlReader.Create(new StringReader(expectedComposition), readerSettings);
            ehrTypeReader.MoveToContent();
            openEhrV1Reader.MoveToContent();
            return;
        }

        /// <summary>
        /// Compares the element at the current position of both readers, recursing into child
        /// elements, and leaves both readers past the compared element. A uid or archetype_details
        /// element is skipped on whichever side has it and counts as equal. When only one side has
        /// such an element, only that reader moves, and the next call compares the other reader's
        /// current element with the following sibling. Each difference is printed to the console
        /// before false is returned.
        /// </summary>
        private bool AreSame(XmlReader resultReader, XmlReader expectedCompositionReader)
        {
            Check.Require(resultReader.NodeType == XmlNodeType.Element
                && expectedCompositionReader.NodeType == XmlNodeType.Element);
            
            #region skip UID
            if (resultReader.LocalName == "uid" || expectedCompositionReader.LocalName == "uid")
            {
                if (resultReader.LocalName == "uid")
                {
                    resultReader.Skip();
                    resultReader.MoveToContent();
                }
                if (expectedCompositionReader.LocalName == "uid")
                {
                    expectedCompositionReader.Skip();
                    expectedCompositionReader.MoveToContent();
                }
                return true;
            }
            #endregion skip UID

            #region skip archetype_details
            if (resultReader.LocalName == "archetype_details" || expectedCompositionReader.LocalName == "archetype_details")
            {
                if (resultReader.LocalName == "archetype_details")
                {
                    resultReader.Skip();
                    resultReader.MoveToContent();
                }
                if (expectedCompositionReader.LocalName == "archetype_details")
                {
                    expectedCompositionReader.Skip();
                    expectedCompositionReader.MoveToContent();
                }
                return true;
            }
            #endregion skip archetype_details
            
            #region check names and attributes
            // Element names must match; the type and archetype_node_id attributes are checked
            // inside AreSameLocalNameAndAttributes.
            if(!this.AreSameLocalNameAndAttributes(resultReader, expectedCompositionReader))
            {
                return false;
            }
            #endregion check names and attributes


            
            bool result = false;
            if (!resultReader.IsEmptyElement && !expectedCompositionReader.IsEmptyElement)
            {
                resultReader.ReadStartElement();
                resultReader.MoveToContent();
                expectedCompositionReader.ReadStartElement();
                expectedCompositionReader.MoveToContent();

                #region check inner value
                // Text is compared as numbers when the result text parses as a double, so "1.0"
                // and "1" are equal. In that case the expected text is parsed with double.Parse,
                // which throws if it is not numeric. Otherwise the two strings must match exactly.
                if (resultReader.NodeType == XmlNodeType.Text)
                {
                    string ehrTypeValue = resultReader.Value;
                    string openEhrValue = expectedCompositionReader.Value;
                    double ehrTypeValueDecimal;
                    if (double.TryParse(ehrTypeValue, out ehrTypeValueDecimal))
                    {
                        double openEhrValueDecimal = double.Parse(openEhrValue);
                        if (ehrTypeValueDecimal != openEhrValueDecimal)
                        {
                            System.Console.WriteLine("ehrTypeReader.Value: " + resultReader.Value
                                + " openEhrV1Reader.Value: " + expectedCompositionReader.Value);
                            return false;
                        }
                    }
                    else if (resultReader.Value != expectedCompositionReader.Value)
                    {
                        System.Console.WriteLine("ehrTypeReader.Value: " + resultReader.Value
                            + " openEhrV1Reader.Value: " + expectedCompositionReader.Value);
                        return false;
                    }
                    resultReader.Read();
                    expectedCompositionReader.Read();
                }
                #endregion check value

                else if (resultReader.NodeType == XmlNodeType.Element)
                {
                    // Child elements are compared in pairs until the result reader is no longer on
                    // an element, which happens at the parent's end tag. An extra child on the
                    // expected side makes its ReadEndElement throw, and that exception is logged
                    // and rethrown.
                    do
                    {
                        if (!this.AreSame(resultReader, expectedCompositionReader))
                        {
                            return false;
                        }
                    } while (resultReader.NodeType == XmlNodeType.Element);
                }
                
                try
                {
                    resultReader.ReadEndElement();
                    expectedCompositionReader.ReadEndElement();
                    result = true;
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(resultReader.LocalName + " " + ex.Message);
                    throw ex;
                }
            }
            else
            {
                // When both elements are empty, both readers advance and the elements are equal.
                // When only one side is empty, the other side must have no value and is read
                // through its end tag, so <a/> and <a></a> compare equal.
                if (resultReader.IsEmptyElement && expectedCompositionReader.IsEmptyElement)
                {
                    resultReader.ReadStartElement();
                    resultReader.MoveToContent();
                    expectedCompositionReader.ReadStartElement();
                    expectedCompositionReader.MoveToContent();
                    return true;
                }
                if (!resultReader.IsEmptyElement)
                {
                    if (!String.IsNullOrEmpty(resultReader.Value))
                    {
                        System.Console.WriteLine("ehrTypeReader value should be null or empty, but it is: " + resultReader.Value);
                        return false;
                    }
                    resultReader.ReadStartElement();
                    resultReader.MoveToContent();
                    resultReader.ReadEndElement();
                    resultReader.MoveToContent();
                    expectedCompositionReader.ReadStartElement();
                    expectedCompositionReader.MoveToContent();
                    return true;
                }
                if (!String.IsNullOrEmpty(expectedCompositionReader.Value))
                {
                    System.Console.WriteLine("openEhrV1Reader value should be null or empty, but it is: " + expectedCompositionReader.Value);
                    return false;
                }
                expectedCompositionReader.ReadStartElement();
                expectedCompositionReader.MoveToContent();
                expectedCompositionReader.ReadEndElement();
                expectedCompositionReader.MoveToContent();
                resultReader.ReadStartElement();
                resultReader.MoveToContent();
                return true;
            }
            return result;

        }

        private bool AreSameLocalNameAndAttributes(XmlReader ehrTypeReader, XmlReader openEhrV1Reader)
        {
            // Attributes are compared only when the result element has any. In that case the
            // xsi:type values without prefix and the archetype_node_id values must match, and all
            // other attributes are ignored. An expected element that has attributes is accepted
            // against a result element without any.
            if (ehrTypeReader.LocalName != openEhrV1Reader.LocalName)
            {
                System.Console.WriteLine("ehrTypeReader.LocalName: " + ehrTypeReader.LocalName + " openEhrV1Reader.LocalName: "
                    + openEhrV1Reader.LocalName);
        
                return false;
            }
            
            if (ehrTypeReader.HasAttributes)
            {
                string ehrTypeAttributeType = ehrTypeReader.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
                string ehrTypeNodeId = ehrTypeReader.GetAttribute("archetype_node_id");
                string openEhrV1AttributeType = openEhrV1Reader.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
                string openEhrV1NodeId = openEhrV1Reader.GetAttribute("archetype_node_id");


                if (!string.IsNullOrEmpty(ehrTypeAttributeType))
                {
                    ehrTypeAttributeType = GetAttributeValue(ehrTypeAttributeType);
                }
                if (!string.IsNullOrEmpty(openEhrV1AttributeType))
                {
                    openEhrV1AttributeType = GetAttributeValue(openEhrV1AttributeType);
                }

                if (ehrTypeAttributeType != openEhrV1AttributeType)
                {
                    System.Console.WriteLine("type1 (" + ehrTypeAttributeType + ") is not the same as type2 (" + openEhrV1AttributeType + ")");
                    return false;
                }
                if (ehrTypeNodeId != openEhrV1NodeId)
                {
                    System.Console.WriteLine("archetypeNodeId1 (" + ehrTypeNodeId + ") is not the same as archetypeNodeId2 (" + openEhrV1NodeId + ")");
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Drops the namespace prefix, so "v1:DV_TEXT" becomes "DV_TEXT". A colon at index 0 is
        /// kept, since only a positive index is stripped, and a value without a colon is returned
        /// unchanged.
        /// </summary>
        private string GetAttributeValue(string attributeValue)
        {
            int indexOfDoubleDots = attributeValue.IndexOf(":");
            if (indexOfDoubleDots > 0)
            {
                attributeValue = attributeValue.Substring(indexOfDoubleDots + 1);
            }
            return attributeValue;
        }
        /// <summary>
        /// Auto conformance accepts fragments as well as whole documents. Whitespace and comments
        /// are ignored so that formatting does not affect the comparison.
        /// </summary>
        private XmlReaderSettings GetReaderSettings()
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.ConformanceLevel = ConformanceLevel.Auto;
            readerSettings.IgnoreWhitespace = true;
            readerSettings.IgnoreComments = true;
            return readerSettings;
        }


        /// <summary>
        /// Serializes both compositions in the same way and compares the two strings with AreSame.
        /// </summary>
        private void QualityController(Composition result, Composition expectedComposition)
        {
            string serializedResult = this.SerializeComposition(result);
            string serializedExpectedComposition = this.SerializeComposition(expectedComposition);
            this.AreSame(serializedResult, serializedExpectedComposition);
        }


        /// <summary>
        /// Wraps the composition's own WriteXml output in a Composition element in the openEHR v1
        /// namespace, with an xsi:type attribute that uses the prefix UseXsiPrefix returns. The
        /// writer is closed before the StringBuilder is read, so all buffered output is included.
        /// </summary>
        private string SerializeComposition(Composition composition)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.ConformanceLevel = ConformanceLevel.Auto;

            XmlWriter xmlWriter = XmlWriter.Create(sb, writerSettings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(@"Composition", @"http://schemas.openehr.org/v1");
            string xsiPrefix = TalroTor.OpenEhrV1.XmlSerializer.UseXsiPrefix(xmlWriter);
            xmlWriter.WriteAttributeString(xsiPrefix, @"type",
                                           @"http://www.w3.org/2001/XMLSchema-instance", @"Composition");
            ((IXmlSerializable)composition).WriteXml(xmlWriter);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Converts one openEHR value into an EhrClasses value. It fills newValue when one is given
        /// and otherwise creates a target of the class that matches the value's runtime type.
        /// Creation and filling run on one fresh builder, so both dispatchers share its loop-guard
        /// fields.
        /// </summary>
        public static object BuildEhrClassesObject(object newValue, object value)
        {
            if (value == null)
            {
                return null;
            }
            // Values whose type namespace lacks "TalroTor", such as strings or numbers, need no
            // conversion and are returned as they are, ignoring newValue.
            if (!value.GetType().Namespace.Contains("TalroTor"))
            {
                newValue = value;
                return newValue;
            }

            EhrClassesBuilder ehrClassesBuilder = new EhrClassesBuilder();
            if (newValue == null)
            {
                // A target created here decides, through its class, which filling overload
                // CallBuildEhrClassesObject finds next.
                newValue = ehrClassesBuilder.CreateEhrClassesObject(value);
            }
            ehrClassesBuilder.CallBuildEhrClassesObject(newValue, value);
            return newValue;
        }


        #region Call methods

        /// <summary>
        /// Loop-guard pair for the object-filling dispatcher.
        /// </summary>
        protected object lastBuildOpenEhrObjectRead = null;
        protected MethodInfo lastBuildEhrClassObjectMethodRead = null;

        protected void CallBuildEhrClassesObject(object newValueobject, object openEhrObject)
        {
            if (openEhrObject == null)
            {
                throw new ArgumentNullException("openEhrObject must not be null.");
            }
            if (newValueobject == null)
            {
                throw new ArgumentNullException("EhrClasses newValueobject must not be null");
            }

            try
            {
                // Without ExactBinding, base-typed parameters accept subclasses, so a
                // DV_CODED_TEXT target with a DvCodedText source matches the (DATA_VALUE,
                // DataValue) overload. Instance and DeclaredOnly exclude the public static
                // BuildEhrClassesObject(object, object), so the search never returns that entry
                // point. A pair with no match gives the 'not implemented' error, which names both
                // types.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("BuildEhrClassesObject",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    Type.DefaultBinder,
                    new[] { newValueobject.GetType(), openEhrObject.GetType() }, // Must be in the order of newValueobject, openEhrObject
                    new ParameterModifier[1]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastBuildEhrClassObjectMethodRead
                        || openEhrObject != this.lastBuildOpenEhrObjectRead)
                    {
                        this.lastBuildEhrClassObjectMethodRead = methodInfo;
                        this.lastBuildOpenEhrObjectRead = openEhrObject;
                        
                        lastBuildEhrClassObjectMethodRead.Invoke(this, new object[] { newValueobject, openEhrObject });
                    } else
                    {
                        throw new ApplicationException("The method 'BuildEhrClassesObject' with parameter type '"
                            + openEhrObject.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'BuildEhrClassesObject' with ehrClasses type '"
                        + newValueobject.GetType() + "' and openEhrV1 type '" + openEhrObject.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Each filling overload forwards to the matching Build method or setter. The OBJECT_REF
        /// and OBJECT_ID overloads go through the reflective CallBuildObjectRef and BuildObjectId
        /// dispatchers, so there the target class must match the source class exactly.
        /// </summary>
        protected void BuildEhrClassesObject(EhrClasses.openEHR.Data_types.DATA_VALUE newValue, DataValue value)
        {
            CallBuildDataValue(newValue, value);
        }

        protected void BuildEhrClassesObject(EhrClasses.openEHR.Common.Generic.PARTY_PROXY newValue, PartyProxy value)
        {
            this.BuildPartyProxy(newValue, value);
        }

        protected void BuildEhrClassesObject(EhrClasses.openEHR.Data_types.CODE_PHRASE newValue, CodePhrase value)
        {
            this.dataValueSetter.SetCodePhrase(newValue, value);
        }

        protected void BuildEhrClassesObject(EhrClasses.openEHR.Common.Generic.PARTICIPATION newValue, Participation value)
        {
            this.BuildParticipation(newValue, value);
        }

        protected void BuildEhrClassesObject(INSTRUCTION_DETAILS newValue, InstructionDetails value)
        {
            BuildInstructionDetails(newValue, value);
        }

        protected void BuildEhrClassesObject(ISM_TRANSITION newValue, IsmTransition value)
        {
            BuildIsmTransition(newValue, value);
        }

        protected void BuildEhrClassesObject(EhrClasses.openEHR.Common.Generic.OBJECT_REF newValue, ObjectRef value)
        {
            CallBuildObjectRef(newValue, value);
        }

        protected void BuildEhrClassesObject(EhrClasses.openEHR.Common.Generic.OBJECT_ID newValue, TalroTor.OpenEhrV1.Support.Identification.ObjectId value)
        {
            BuildObjectId(newValue, value);
        }

        protected void BuildEhrClassesObject(Link newValue, TalroTor.OpenEhrV1.Common.Archetyped.Link value)
        {
            BuildLink(newValue, value);
        }
        



        /// <summary>
        /// Loop-guard pair for the object-creation dispatcher.
        /// </summary>
        protected object lastOpenEhrObjectRead = null;
		protected MethodInfo lastCreateEhrClassObjectMethodRead = null;
		
        // helper method which extracts the exception
		protected object CreateEhrClassesObject(object openEhrObject)
        {
            if (openEhrObject == null)
            {
                throw new ArgumentNullException("openEhrObject must not be null.");
            }

            try
            {
                // Without ExactBinding the best matching overload is chosen, and
                // CreateEhrClassesObject(object) itself is a candidate. For an argument that
                // matches none of the typed overloads, that overload is chosen and calls this
                // method again with the same object. The loop guard then throws the 'looping'
                // error, which reaches the caller as an ApplicationException through the handler
                // below.
                MethodInfo methodInfo =
                    this.GetType().GetMethod("CreateEhrClassesObject",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    Type.DefaultBinder,
                    new[] { openEhrObject.GetType() },
                    new ParameterModifier[0]);
                
                if (methodInfo != null)
                {
                    if (methodInfo != this.lastCreateEhrClassObjectMethodRead
                        || openEhrObject != this.lastOpenEhrObjectRead)
                    {
                        this.lastCreateEhrClassObjectMethodRead = methodInfo;
                        this.lastOpenEhrObjectRead = openEhrObject;
                        
                        return methodInfo.Invoke(this, new object[] { openEhrObject });
                    } else
                    {
                        throw new ApplicationException("The method 'CreateEhrClassesObject' with parameter type '"
                            + openEhrObject.GetType().ToString() + "' is looping and is terminated.");
                    }
                }
                else
                {
                    throw new ApplicationException("The method 'CreateEhrClassesObject' with parameter type '"
                        + openEhrObject.GetType().ToString() + "' is not implemented.");
                }
            }

            // This clause helps the Visual Studio to locate the exception exactly at the point where it was thrown.
            catch (TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null
                        && ex.InnerException.Message == ex.InnerException.InnerException.Message)
                    {
                        throw new ApplicationException(ex.InnerException.Message,
                            ex.InnerException.InnerException);
                    }
                    throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }
                throw new ApplicationException(ex.Message, ex);
            }
        }

        // helpers, which call real creation methods

        protected object CreateEhrClassesObject(DataValue openEhrObject)
        {
            // The argument's static type is DataValue, so this call resolves to the public static
            // CreateEhrClassesDataValue. That method creates a fresh builder, whose
            // CallEhrClassesDataValue then picks the protected overload for the runtime type.
            return CreateEhrClassesDataValue(openEhrObject);
        }

        protected object CreateEhrClassesObject(PartyProxy openEhrObject)
        {
            return this.CreatePartyProxy(openEhrObject);
        }

        protected object CreateEhrClassesObject(Participation openEhrObject)
        {
            // The participation is created without an owning entry.
            return new EhrClasses.openEHR.Common.Generic.PARTICIPATION(null);
        }

        protected object CreateEhrClassesObject(IsmTransition openEhrObject)
        {
            return new ISM_TRANSITION();
        }

        protected object CreateEhrClassesObject(CodePhrase openEhrObject)
        {
            return new EhrClasses.openEHR.Data_types.CODE_PHRASE();
        }

        protected object CreateEhrClassesObject(InstructionDetails openEhrObject)
        {
            return new INSTRUCTION_DETAILS();
        }

        protected object CreateEhrClassesObject(ObjectRef openEhrObject)
        {
            // References and ids go through their own exact-type creation dispatchers, so only the
            // reference and id classes that have a CreateObjectRef or CreateObjectId overload are
            // supported.
            return this.CallCreateObjectRef(openEhrObject);
        }

        protected object CreateEhrClassesObject(ObjectId openEhrObject)
        {
            return this.CallCreateObjectId(openEhrObject);
        }
        

        #endregion Create Methods
	}
}
