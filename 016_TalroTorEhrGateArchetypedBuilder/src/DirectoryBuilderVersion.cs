/*
 * Creates, edits and validates a Folder tree held as the data of a version, with its structure
 * taken from archetypes in a knowledge repository. There are three static factories. One builds a
 * new tree from an archetype's default value. One wraps an existing tree. One wraps a tree as the
 * next version of an earlier one. The last two check the tree against its archetype before the
 * version exists. Each instance keeps the repository and configuration source so that later edits
 * and validation can load archetypes again. The edit methods find folders by path, require the
 * path to match one node, change the tree in place and return the resulting path. The IRmType
 * members pass their calls on to the Folder data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// <summary>
    /// The object is both the version and the builder, so edits made through IDirectoryBuilder
    /// change the data that this version holds.
    /// </summary>
    public class DirectoryBuilderVersion : MutableVersion<TalroTor.OpenEhrV1.Common.Directory.Folder>, TalroTor.EhrGate.ArchetypedBuilder.IDirectoryBuilder, TalroTor.OpenEhrV1.IRmType
    {
        // Create standalone Folder from scratch
        public static TalroTor.EhrGate.ArchetypedBuilder.IDirectoryBuilder CreateDirectory(IConfigurationSource configSource, IKnowledgeRepository archetypeRepository, HierObjectId systemId, HierObjectId contributionUid, ArchetypeId archetypeId)
        {
            // configSource is not checked here, but the private constructor rejects a null one.
            Check.Require(archetypeRepository != null, "archetypeRepository must not be null");
            Check.Require(systemId != null, "systemId must not be null");

            // The contribution reference pairs contributionUid with the system ID value as its
            // namespace and carries the Contribution type name.
            ObjectRef contributionRef = new ObjectRef(contributionUid, systemId.Value, OpenEhrFactory.GetRmTypeName(typeof(Contribution)));
            // A new version ID is created, and the constructor call below passes no preceding
            // version, so this starts a new version line.
            ObjectVersionId uid = ObjectVersionId.CreateNew(systemId);
            // This audit is recorded as a creation, while the other two factories record a
            // modification.
            AuditDetails committer = new AuditDetails(systemId.Value, OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.AuditChangeType.creation));

            // The archetype is read through an OperationalArchetypeReader built on the same
            // configuration source that the instance keeps for later loads.
            TalroTor.OpenEhrV1.OperationalTemplate.CArchetypeRoot archetype = archetypeRepository.GetItem<TalroTor.OpenEhrV1.OperationalTemplate.CArchetypeRoot>(
                archetypeId.Value, 
                new OperationalArchetypeReader(configSource));
            if ( archetype == null)
                throw new ApplicationException(String.Format("Archetype '{0}' not found, Directory can not validated", archetypeId.Value));
            // The initial tree is the archetype's default value, so it is not passed through
            // Validate as supplied trees are.
            Folder data = archetype.DefaultValue as Folder;

            DirectoryBuilderVersion result = new DirectoryBuilderVersion(configSource, archetypeRepository, uid, null, OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.VersionLifecycleState.complete), 
                                                                         committer, contributionRef, data);
            return result;
        }
    
        // Create standalone Folder from existing hierarchy
        public static IDirectoryBuilder CreateDirectory(IConfigurationSource configSource, IKnowledgeRepository archetypeRepository, 
                                                        HierObjectId systemId, HierObjectId contributionUid, Folder folder)
        {
            Check.Require(systemId != null, "systemId must not be null");
            Check.Require(folder != null, "folder must not be null");

            ObjectRef contributionRef = new ObjectRef(contributionUid, systemId.Value, OpenEhrFactory.GetRmTypeName(typeof(Contribution)));
            ObjectVersionId uid = ObjectVersionId.CreateNew(systemId);
            // This is recorded as a modification, even though it starts a new version line like
            // the archetype-based factory.
            AuditDetails committer = new AuditDetails(systemId.Value, OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.AuditChangeType.modification));

            string validationMessage;
            // Validation runs before construction, so an invalid tree never yields a builder, and
            // the message from Validate becomes the exception text.
            if (!Validate(configSource, archetypeRepository, folder, out validationMessage))
                throw new ApplicationException(validationMessage);

            DirectoryBuilderVersion result = new DirectoryBuilderVersion(configSource, archetypeRepository, uid, null, OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.VersionLifecycleState.complete), 
                                                                         committer, contributionRef, folder);
            return result;
        }

        // Create subsequent new version of an previously existing Folder hierarchy
        public static IDirectoryBuilder ModifyDirectory(IConfigurationSource configSource, IKnowledgeRepository archetypeRepository, 
                                                        HierObjectId systemId, HierObjectId contributionUid, ObjectVersionId precedingVersionUid, 
                                                        Folder folder)
        {
            Check.Require(systemId != null, "systemId must not be null");
            Check.Require(folder != null, "folder must not be null");
            Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null");

            ObjectRef contributionRef = new ObjectRef(contributionUid, systemId.Value, OpenEhrFactory.GetRmTypeName(typeof(Contribution)));
            // Only a preceding version created by the same system can be extended here.
            if (precedingVersionUid.CreatingSystemId != systemId) throw new NotImplementedException("Preceding version system ID must match current system ID");
            int precedingVersionTreeId;
            // A tree ID that does not parse leaves the value at 0, so the round-trip check below
            // rejects anything that is not a plain integer: "2.1.3" gives 0, and "0" differs from
            // "2.1.3"; "02" gives 2, and "2" differs from "02".
            int.TryParse(precedingVersionUid.VersionTreeId.Value, out precedingVersionTreeId);
            if (precedingVersionTreeId.ToString() != precedingVersionUid.VersionTreeId.Value) throw new NotImplementedException("Preceding version tree ID must not be a branch");
            // The new ID keeps the object ID and creating system and adds one to the tree ID, so
            // "3" becomes "4".
            precedingVersionTreeId++;
            ObjectVersionId uid = new ObjectVersionId(precedingVersionUid.ObjectId, precedingVersionUid.CreatingSystemId, new VersionTreeId(precedingVersionTreeId.ToString()));
            AuditDetails committer = new AuditDetails(systemId.Value, OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.AuditChangeType.modification));

            string validationMessage;
            if (!Validate(configSource, archetypeRepository, folder, out validationMessage))
                throw new ApplicationException(validationMessage);

            // Passing precedingVersionUid links the new version to the one it replaces, and the
            // constructor uses it to decide whether to reassign the tree's Uid.
            DirectoryBuilderVersion result = new DirectoryBuilderVersion(configSource, archetypeRepository, uid, precedingVersionUid, OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.VersionLifecycleState.complete), 
                                                                         committer, contributionRef, folder);
            return result;
        }

        /// <summary>
        /// Finds the archetype ID from ArchetypeDetails, or else from ArchetypeNodeId when that is
        /// a valid archetype ID, loads the archetype and checks the whole tree against it. The
        /// result comes only from that check, and validationMessage holds the reason for a failure.
        /// </summary>
        private static bool Validate(IConfigurationSource configSource, IKnowledgeRepository archetypeRepository, Folder folder, out string validationMessage)
        {
            Check.Require(folder != null, "folder must not be null");

            // The result stays false when no archetype ID can be found, because the archetype
            // check is then skipped.
            bool validArchetype = false;
            validationMessage = null;
            ArchetypeId archetypeId = null;
            if (folder.ArchetypeDetails != null)
            {
                // Template-based directories are refused outright with an exception, not reported
                // through validationMessage.
                if (folder.ArchetypeDetails.TemplateId != null)
                    throw new NotSupportedException("Directory templates not supported");
                archetypeId = folder.ArchetypeDetails.ArchetypeId;
                if (archetypeId != null && archetypeId.Value != folder.ArchetypeNodeId)
                    validationMessage = "ArchetypeNodeId must equal ArchetypeDetails ArchetypeId";
            }
            else if (ArchetypeId.IsValid(folder.ArchetypeNodeId))
                archetypeId = new ArchetypeId(folder.ArchetypeNodeId);
            else
                validationMessage = "Directory must be archetyped. Specify an archetype ID in Folder.archetypeNodeId";
            if (archetypeId != null)
            {
                TalroTor.OpenEhrV1.OperationalTemplate.CArchetypeRoot archetype = archetypeRepository.GetItem<TalroTor.OpenEhrV1.OperationalTemplate.CArchetypeRoot>(
                    archetypeId.Value, 
                    new OperationalArchetypeReader(configSource));
                // A missing archetype throws instead of returning false, so callers see it as an
                // error rather than an invalid tree.
                if ( archetype == null)
                    throw new ApplicationException(String.Format("Archetype '{0}' not found, Directory can not validated", archetypeId.Value));
                // ValidValue tests the Folder against the archetype's constraints, and its answer
                // becomes the method result.
                validArchetype = archetype.ValidValue(folder);
                if (!validArchetype)
                    validationMessage = string.Format("Directory is invalid against archetype '{0}'", archetypeId.Value);
            }

            return validArchetype;
        }

        /// <summary>
        /// Kept so that AddFolder and IDirectoryBuilder.Validate can load archetypes after
        /// construction.
        /// </summary>
        private IKnowledgeRepository archetypeRepository;

        private IConfigurationSource configSource;

        /// <summary>
        /// The base class takes all the versioning details, and this constructor also makes sure
        /// the tree's own Uid identifies this version.
        /// </summary>
        private DirectoryBuilderVersion(IConfigurationSource configSource, IKnowledgeRepository archetypeRepository, 
                                       ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, 
                                       AuditDetails commitAudit, ObjectRef contribution, Folder data)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, data)
        {
            Check.Require(archetypeRepository != null, "archetypeRepository must not be null");
            Check.Require(configSource != null, "configSource must not be null");
            // The tree's Uid is replaced when unset or when it still equals the preceding
            // version's ID. For example, modifying version 3 with data whose Uid is version 3
            // gives data whose Uid is version 4.
            if (data.Uid == null
            || (precedingVersionUid != null && data.Uid == precedingVersionUid))
                data.Uid = uid;
            this.archetypeRepository = archetypeRepository;
            this.configSource = configSource;
        }

        /// <summary>
        /// An IRmType view of Data, through which the explicit interface members below pass their
        /// calls to the Folder's own implementation.
        /// </summary>
        private IRmType RmType { get { return Data; } }
    
        #region IRmType Members

        string IRmType.GetXmlRmTypeName()
        {
            // The XML type name comes from the Folder data, while the RM type name below is fixed
            // to Folder.
            return RmType.GetRmTypeName();
        }

        string IRmType.GetRmTypeName()
        {
            return OpenEhrFactory.GetRmTypeName(typeof(Folder));
        }

        void IRmType.SetAttributeValue(string attributeName, object value)
        {
            Check.Require(Data != null, "Data must not be null");
            RmType.SetAttributeValue(attributeName, value);
        }

        object IRmType.GetAttributeValue(string attributeName)
        {
            Check.Require(Data != null, "Data must not be null");
            return RmType.GetAttributeValue(attributeName);
        }

        /// <summary>
        /// Path building acts on the root Folder, and AddFolder(folderPath, name) uses it to create
        /// missing parent folders.
        /// </summary>
        void IRmType.BuildPath(Path path)
        {
            Check.Require(Data != null, "Data must not be null");
            RmType.BuildPath(path);
        }

        /// <summary>
        /// The constraint lives on the root Folder, and AddFolder(folderPath, name) reads it to
        /// find a new folder's default value.
        /// </summary>
        TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CObject IRmType.Constraint
        {
            get
            {
                Check.Require(Data != null, "Data must not be null");
                return RmType.Constraint;
            }
            set
            {
                Check.Require(Data != null, "Data must not be null");
                RmType.Constraint = value;
            }
        }

        #endregion

        /// <summary>
        /// Walks the tree depth first, adding a folder's own items before those of its subfolders,
        /// in list order and with duplicates kept. For example, root items [A] and a child holding
        /// [B] give [A, B].
        /// </summary>
        private static void GetAllItems(Folder data, System.Collections.Generic.List<ObjectRef> allItems)
        {
            if (data.Items != null)
                allItems.AddRange(data.Items);
            if (data.Folders != null)
                foreach(Folder childFolder in data.Folders)
                    GetAllItems(childFolder, allItems);
        }

        #region IDirectoryBuilder Members
        
        /// <summary>
        /// Set only by IDirectoryBuilder.Validate and cleared at the start of each call; the edit
        /// methods never change it.
        /// </summary>
        string validationMessage;

        string IDirectoryBuilder.ValidationMessage
        {
            get { return validationMessage; }
        }

        bool IDirectoryBuilder.Validate(GetCompositionsDelegate getCompositionDelegate)
        {
            bool valid = false;
            validationMessage = null;
            // Deleted versions are refused with an exception. Any other state goes on to the data
            // checks.
            if (LifecycleState == OpenEhrFactory.Instance.DvCodedText(OpenEhrV1.Terminology.VersionLifecycleState.deleted))
                throw new NotSupportedException("Deleted directory version not supported");

            else if (Data == null)
                validationMessage = "Non-deleted directory version data must not be null";
            else
            {
                System.Collections.Generic.List<ObjectRef> allItems = new System.Collections.Generic.List<ObjectRef>();
                // Every composition reference anywhere in the tree is gathered, so the delegate
                // below can confirm that each one can be resolved.
                GetAllItems(Data, allItems);
                try
                {
                    // The delegate's return value is ignored. Only an exception from it counts as
                    // a failure, and its message becomes validationMessage.
                    getCompositionDelegate(allItems.ToArray());
                }
                catch (Exception error)
                {
                    validationMessage = error.Message;
                    // This early return skips the archetype check and the trace output below.
                    return false;
                }
                // The archetype check runs only after every reference has been accepted, and it
                // sets validationMessage itself.
                valid = Validate(configSource, archetypeRepository, Data, out validationMessage);
            }
            // A message is written to the trace only when a check set one.
            if (!string.IsNullOrEmpty(validationMessage))
                Trace.WriteLine(validationMessage);
            return valid;
        }

        Version<Folder> IDirectoryBuilder.Version
        {
            // Returns the builder itself, because it is the version.
            get { return this; }
        }

        Folder IDirectoryBuilder.Data
        {
            get { return Data; }
        }

        ObjectVersionId IDirectoryBuilder.Uid
        {
            get { return Uid; }
        }

        HierObjectId IDirectoryBuilder.ObjectId
        {
            // The directory's object ID is the owner ID that the base version reports.
            get { return base.OwnerId; }
        }

        /// <summary>
        /// slotPath names the folders attribute of the parent. For example,
        /// "/folders[at0001]/folders" adds under "/folders[at0001]", and plain "/folders" adds
        /// under the root "/".
        /// </summary>
        string IDirectoryBuilder.AddFolder(string slotPath, ArchetypeId archetypeId, DvText name)
        {
            Check.Require(!string.IsNullOrEmpty(slotPath), "slotPath must not be null or empty");
            // The string test alone would accept "/xfolders", so the parsed attribute name is
            // checked again below.
            Check.Require(slotPath.EndsWith("folders"), "slotPath must end with '/folders'");
            Check.Require(archetypeId != null, "archetypeId must not be null");
            Check.Require(name != null, "name must not be null");

            Path parentFolderPath = new Path(slotPath);
            parentFolderPath.MoveLast();
            Check.Require(parentFolderPath.CurrentAttribute == "folders", "slotPath must end with '/folders'");
            string parentFolderPath2;
            // With no step before the folders attribute, the parent is the root, written "/".
            if (parentFolderPath.PrecedingStep())
                parentFolderPath2 = parentFolderPath.Current.Path;
            else
                parentFolderPath2 = "/";

            // Uniqueness is checked before lookup, so a path that matches several folders fails
            // instead of picking one of them.
            if (!Data.PathUnique(parentFolderPath2))
                throw new ApplicationException("parentFolderPath must be unique");
            Folder parentFolder = Data.ItemAtPath(parentFolderPath2) as Folder;
            if (parentFolder == null)
                throw new ApplicationException("parentFolderPath must locate a Folder");

            TalroTor.OpenEhrV1.OperationalTemplate.CArchetypeRoot archetype = archetypeRepository.GetItem<TalroTor.OpenEhrV1.OperationalTemplate.CArchetypeRoot>(
                archetypeId.Value, 
                new OperationalArchetypeReader(configSource));
            // The new folder is the archetype's default value with the given name. It is not
            // validated here, only later through Validate.
            Folder newFolder = archetype.DefaultValue as Folder;
            newFolder.Name = name;
            // The folders list is created only when needed, with the parent folder given to the
            // factory.
            if (parentFolder.Folders == null)
                parentFolder.Folders = OpenEhrFactory.List<Folder>(parentFolder);
            parentFolder.Folders.Add(newFolder);

            // The path is computed from the tree after insertion, so it reflects where and under
            // what name the folder ended up.
            return Data.PathOfItem(newFolder);
        }

        /// <summary>
        /// Here folderPath names the new folder itself, and its last step must carry a node
        /// identifier. The new folder's shape comes from the root's constraint at that path, not
        /// from a separate archetype.
        /// </summary>
        string IDirectoryBuilder.AddFolder(string folderPath, DvText name)
        {
            Check.Require(!string.IsNullOrEmpty(folderPath), "folderPath must not be null or empty");
            Check.Require(name != null, "name must not be null");

            Path newFolderPath = new Path(folderPath);
            newFolderPath.MoveLast();
            Check.Require(newFolderPath.IsCurrentIdentified, "folderPath must locate identified node");
            string parentFolderPath;
            // The parent path is the path minus its last step, or "/" when the new folder would
            // sit directly under the root.
            if (newFolderPath.PrecedingStep())
                parentFolderPath = newFolderPath.Current.Path;
            else
                parentFolderPath = "/";

            IRmType context = Data;
            // Missing parent folders are created from the root before the parent is looked up.
            if (!Data.PathExists(parentFolderPath))
                context.BuildPath(new Path(parentFolderPath));
            if (!Data.PathUnique(parentFolderPath))
                throw new ApplicationException("parentFolderPath must be unique");
            Folder parentFolder = Data.ItemAtPath(parentFolderPath) as Folder;
            if (parentFolder == null)
                throw new ApplicationException("parentFolderPath must locate a Folder");

            context = parentFolder;
            // The root constraint must be a complex object, and its constraint at folderPath
            // supplies the default Folder to insert.
            TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CComplexObject constraint = RmType.Constraint as TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CComplexObject;
            TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CComplexObject folderConstraint = constraint.ConstraintAtPath(folderPath) as TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CComplexObject;
            Folder newFolder = folderConstraint.DefaultValue as Folder;
            newFolder.Name = name;

            // As in the other AddFolder, the folders list is created only on first use.
            if (parentFolder.Folders == null)
                parentFolder.Folders = OpenEhrFactory.List<Folder>(parentFolder);
            parentFolder.Folders.Add(newFolder);

            return Data.PathOfItem(newFolder);
        }

        string IDirectoryBuilder.AddComposition(string parentFolderPath, HierObjectId compositionId)
        {
            Check.Require(!string.IsNullOrEmpty(parentFolderPath), "parentFolderPath must not be null or empty");
            Check.Require(compositionId != null, "compositionId must not be null");
            if (!Data.PathUnique(parentFolderPath))
                throw new ApplicationException("parentFolderPath must be unique");
            Folder parentFolder = Data.ItemAtPath(parentFolderPath) as Folder;
            if (parentFolder == null)
                throw new ApplicationException("parentFolderPath must locate a Folder");

            // The reference uses this version's creating system as its namespace and the
            // Composition type name. RemoveComposition and MoveComposition rebuild references from
            // the same parts.
            ObjectRef compositionRef = new ObjectRef(compositionId, Uid.CreatingSystemId.Value, OpenEhrFactory.GetRmTypeName(typeof(TalroTor.OpenEhrV1.Composition.Composition)));
            if (parentFolder.Items == null)
                parentFolder.Items = new TalroTor.OpenEhrV1.Support.Assumed.List<ObjectRef>();
            parentFolder.Items.Add(compositionRef);
            // The root path "/" is emptied before joining, so adding composition c1 at the root
            // returns "/items[id/value='c1']" and not "//items...".
            if (parentFolderPath == "/")
                parentFolderPath = "";
            return parentFolderPath + "/items[id/value='" + compositionId.Value + "']";
        }

        /// <summary>
        /// Removes a folder found by a unique path from its parent's folders list. The folder's
        /// parent must itself be a Folder.
        /// </summary>
        void IDirectoryBuilder.RemoveFolder(string folderPath)
        {
            Check.Require(!string.IsNullOrEmpty(folderPath), "folderPath must not be null or empty");

            if (!Data.PathUnique(folderPath))
                throw new ApplicationException("folderPath must be unique");
            Folder folder = Data.ItemAtPath(folderPath) as Folder;
            if (folder == null)
                throw new ApplicationException("folderPath must locate a Folder");

            Folder parentFolder = folder.Parent as Folder;
            if (parentFolder == null)
                throw new ApplicationException("folder parent must be a Folder");

            parentFolder.Folders.Remove(folder);
            // An emptied folders list is set back to null, matching the creation on first use in
            // AddFolder.
            if (parentFolder.Folders.Count < 1)
                parentFolder.Folders = null;
        }

        /// <summary>
        /// compositionPath ends in an items step with an id/value predicate. For example,
        /// "/folders[at0001]/items[id/value='c1']" removes c1 from the folder at
        /// "/folders[at0001]".
        /// </summary>
        void IDirectoryBuilder.RemoveComposition(string compositionPath)
        {
            Check.Require(!string.IsNullOrEmpty(compositionPath), "compositionPath must not be null or empty");

            Path path = new Path(compositionPath);
            path.MoveLast();
            Folder folder;
        
            // With no step before the items step, the reference is looked for in the root folder.
            if (path.Current.PrecedingStep != null)
            {
                string folderPath = path.Current.PrecedingStep.Path;
                if (!Data.PathUnique(folderPath))
                    throw new ApplicationException("folderPath must be unique");
                folder = Data.ItemAtPath(folderPath) as Folder;
            }
            else folder = Data;
            if (folder == null)
                throw new ApplicationException("folderPath must locate a Folder");

            // Only id/value predicates are accepted, because the predicate value is read as the
            // composition ID.
            if (path.Current.PredicatePath != "/id/value")
                throw new ApplicationException("invalid composition path");

            // The reference is rebuilt with the same ID, namespace and type that AddComposition
            // uses, so that it can be found in the folder's items.
            ObjectRef compRef = new ObjectRef(new HierObjectId(path.Current.PredicateCriteria), Uid.CreatingSystemId.Value, OpenEhrFactory.GetRmTypeName(typeof(TalroTor.OpenEhrV1.Composition.Composition)));

            if (folder.Items == null || !folder.Items.Has(compRef))
                throw new ApplicationException("compositionPath does not exist");

            // The items list stays as an empty list after its last reference is removed, unlike
            // the folders list in RemoveFolder.
            folder.Items.Remove(compRef);
        }

        /// <summary>
        /// Parses compositionPath as RemoveComposition does, then moves the reference to the folder
        /// at newFolderPath and returns its new path.
        /// </summary>
        string IDirectoryBuilder.MoveComposition(string compositionPath, string newFolderPath)
        {
            Check.Require(!string.IsNullOrEmpty(compositionPath), "compositionPath must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(newFolderPath), "newFolderPath must not be null or empty");

            Path path = new Path(compositionPath);
            path.MoveLast();
            Folder oldParentFolder;
        
            if (path.Current.PrecedingStep != null)
            {
                string folderPath = path.Current.PrecedingStep.Path;
                if (!Data.PathUnique(folderPath))
                    throw new ApplicationException("folderPath must be unique");
                oldParentFolder = Data.ItemAtPath(folderPath) as Folder;
            }
            else oldParentFolder = Data;
            if (oldParentFolder == null)
                throw new ApplicationException("folder parent must be a Folder");

            if (path.Current.PredicatePath != "/id/value")
                throw new ApplicationException("invalid composition path");

            ObjectRef compRef = new ObjectRef(new HierObjectId(path.Current.PredicateCriteria), Uid.CreatingSystemId.Value, OpenEhrFactory.GetRmTypeName(typeof(TalroTor.OpenEhrV1.Composition.Composition)));

            if (oldParentFolder.Items == null || !oldParentFolder.Items.Has(compRef))
                throw new ApplicationException("compositionPath does not exist");

            // The target folder is checked before anything is removed, so a bad newFolderPath
            // leaves the tree unchanged.
            if (!Data.PathUnique(newFolderPath))
                throw new ApplicationException("newParentFolderPath must be unique");
            Folder newParentFolder = Data.ItemAtPath(newFolderPath) as Folder;
            if (newParentFolder == null)
                throw new ApplicationException("newParentFolderPath must locate a Folder");

            oldParentFolder.Items.Remove(compRef);
            if (newParentFolder.Items == null)
                newParentFolder.Items = new TalroTor.OpenEhrV1.Support.Assumed.List<ObjectRef>();
            newParentFolder.Items.Add(compRef);
            // As in AddComposition, a root target gives "/items[id/value='...']".
            if (newFolderPath == "/")
                newFolderPath = "";
            return newFolderPath + "/items[id/value='" + compRef.Id.Value + "']";
        }

        /// <summary>
        /// Renames a folder found by a unique path. The returned path is computed again after the
        /// change rather than echoing folderPath.
        /// </summary>
        string IDirectoryBuilder.RenameFolder(string folderPath, DvText name)
        {
            Check.Require(!string.IsNullOrEmpty(folderPath), "folderPath must not be null or empty");
            Check.Require(name != null, "name must not be null");

            if (!Data.PathUnique(folderPath))
                throw new ApplicationException("folderPath must be unique");
            Folder folder = Data.ItemAtPath(folderPath) as Folder;
            if (folder == null)
                throw new ApplicationException("folderPath must locate a Folder");

            folder.Name = name;
            return Data.PathOfItem(folder);
        }

        #endregion
    }
}
