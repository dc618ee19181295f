/*
 * Lazily builds one ResourceManager over the resources embedded in this assembly under
 * TemplateTool.InternationalisationText, and exposes each text as a static property that looks up
 * the key of the same name. No string is cached: every read calls GetString again, so a text
 * follows the current UI culture at the moment it is read, and a culture change shows on the next
 * read. A key absent from the neutral resources and every culture's resources yields null rather
 * than an exception.
 */
namespace TemplateTool
{
	/// <summary>
	/// Texts of the designer's windows and messages, read from InternationalisationText.resx; the
	/// property, category and description attributes look their keys up through ResourceManager.
	/// </summary>
	internal static class InternationalisationText
	{
		/// <summary>
		/// Holds the one manager shared by every property below; it stays null until the first read
		/// of ResourceManager, so creating the manager waits until the first text is needed.
		/// </summary>
		static global::System.Resources.ResourceManager resourceManager;

		/// <summary>
		/// Lookups can also go through this property directly with any key; such a key is a plain
		/// string and is not checked at compile time, as the property names below are.
		/// </summary>
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			// Creates the manager on the first call and hands back that same instance on every
			// later one, so all properties share its cache of loaded resource sets.
			get
			{
				if (resourceManager == null)
				{
					// The base name must match the embedded .resources name, which is the
					// namespace plus the file name, and the assembly is this class's own; if
					// neither the neutral resources nor any culture's resources can be found under
					// that name, GetString throws MissingManifestResourceException rather than
					// returning null.
					resourceManager = new global::System.Resources.ResourceManager("TemplateTool.InternationalisationText", typeof(InternationalisationText).Assembly);
				}
				return resourceManager;
			}
		}

		/// <summary>
		/// Each property passes its key, spelled as the property's own name, to GetString with no
		/// culture, so the current UI culture is used, falling back through its parent cultures to
		/// the neutral resources; renaming a property does not rename its key, so the string must
		/// stay as the key is written in the resx file.
		/// </summary>
		internal static string Add { get { return ResourceManager.GetString("Add"); } }
		internal static string AddPathFirst { get { return ResourceManager.GetString("AddPathFirst"); } }
		internal static string AllFileFilter { get { return ResourceManager.GetString("AllFileFilter"); } }
		/// <summary>
		/// Also the header of the archetype folder column in RepositoriesDialog; the header takes
		/// the text once, when the dialog is built, so a later culture change does not retitle an
		/// open dialog.
		/// </summary>
		internal static string Archetype { get { return ResourceManager.GetString("Archetype"); } }
		internal static string ArchetypeDoesntMatchConstraint { get { return ResourceManager.GetString("ArchetypeDoesntMatchConstraint"); } }
		internal static string ArchetypeMetadata { get { return ResourceManager.GetString("ArchetypeMetadata"); } }
		/// <summary>
		/// Title of RepositoriesDialog, read once in its constructor.
		/// </summary>
		internal static string ArchetypeRepository { get { return ResourceManager.GetString("ArchetypeRepository"); } }
		internal static string AreYouSure { get { return ResourceManager.GetString("AreYouSure"); } }
		internal static string AtoB { get { return ResourceManager.GetString("AtoB"); } }
		internal static string Beta { get { return ResourceManager.GetString("Beta"); } }
		internal static string CancelOptExport { get { return ResourceManager.GetString("CancelOptExport"); } }
		internal static string Clone { get { return ResourceManager.GetString("Clone"); } }
		internal static string CloneNode { get { return ResourceManager.GetString("CloneNode"); } }
		internal static string CloneNodeAndAllAddedConstraints { get { return ResourceManager.GetString("CloneNodeAndAllAddedConstraints"); } }
		internal static string ClosingDownWarning { get { return ResourceManager.GetString("ClosingDownWarning"); } }
		internal static string Conditional { get { return ResourceManager.GetString("Conditional"); } }
		internal static string CouldNotFindWebPage { get { return ResourceManager.GetString("CouldNotFindWebPage"); } }
		internal static string CouldNotLogIn { get { return ResourceManager.GetString("CouldNotLogIn"); } }
		internal static string DataSubject { get { return ResourceManager.GetString("DataSubject"); } }
		/// <summary>
		/// Days and the other six unit names are what InternationalisationUnits compares a unit
		/// name with using ==, so a unit name only matches if it was taken from these properties
		/// under the same UI culture; a name read under another culture matches none and gives an
		/// empty letter.
		/// </summary>
		internal static string Days { get { return ResourceManager.GetString("Days"); } }
		internal static string DefaultValue { get { return ResourceManager.GetString("DefaultValue"); } }
		internal static string DeleteNode { get { return ResourceManager.GetString("DeleteNode"); } }
		internal static string Description { get { return ResourceManager.GetString("Description"); } }
		internal static string EditNode { get { return ResourceManager.GetString("EditNode"); } }
		internal static string Error { get { return ResourceManager.GetString("Error"); } }
		internal static string ErrorArchetypeNotFound { get { return ResourceManager.GetString("ErrorArchetypeNotFound"); } }
		internal static string ErrorCantCreateWindow { get { return ResourceManager.GetString("ErrorCantCreateWindow"); } }
		internal static string ErrorInvalidID { get { return ResourceManager.GetString("ErrorInvalidID"); } }
		internal static string ErrorLoading { get { return ResourceManager.GetString("ErrorLoading"); } }
		internal static string ErrorNoArchetypeObject { get { return ResourceManager.GetString("ErrorNoArchetypeObject"); } }
		internal static string ErrorNoSlotAtPathForArchetype { get { return ResourceManager.GetString("ErrorNoSlotAtPathForArchetype"); } }
		internal static string ErrorUnableOpenTemplate { get { return ResourceManager.GetString("ErrorUnableOpenTemplate"); } }
		internal static string ErrorUnabletoFindArchetypePath { get { return ResourceManager.GetString("ErrorUnabletoFindArchetypePath"); } }
		internal static string ErrorUnknownFileType { get { return ResourceManager.GetString("ErrorUnknownFileType"); } }
		internal static string ErrorUserLoginRequired { get { return ResourceManager.GetString("ErrorUserLoginRequired"); } }
		internal static string EventDetailsChanged { get { return ResourceManager.GetString("EventDetailsChanged"); } }
		internal static string ExportFailed { get { return ResourceManager.GetString("ExportFailed"); } }
		internal static string ExportMultipleOpt { get { return ResourceManager.GetString("ExportMultipleOpt"); } }
		internal static string ExportOFMFailed { get { return ResourceManager.GetString("ExportOFMFailed"); } }
		internal static string ExportOPTFailed { get { return ResourceManager.GetString("ExportOPTFailed"); } }
		internal static string ExportTdoFailed { get { return ResourceManager.GetString("ExportTdoFailed"); } }
		internal static string ExportTDSFailed { get { return ResourceManager.GetString("ExportTDSFailed"); } }
		internal static string ExportTFSFailed { get { return ResourceManager.GetString("ExportTFSFailed"); } }
		internal static string FormalismChanged { get { return ResourceManager.GetString("FormalismChanged"); } }
		internal static string FormDesignFileFilter { get { return ResourceManager.GetString("FormDesignFileFilter"); } }
		internal static string GettingArchetypes { get { return ResourceManager.GetString("GettingArchetypes"); } }
		internal static string Help { get { return ResourceManager.GetString("Help"); } }
		internal static string Hidden { get { return ResourceManager.GetString("Hidden"); } }
		/// <summary>
		/// Hours, Minutes and Seconds are the only texts GetInternationalTimeDurationUnit returns,
		/// for the letters H, M and S in either case, since it upper-cases the letter before the
		/// switch.
		/// </summary>
		internal static string Hours { get { return ResourceManager.GetString("Hours"); } }
		internal static string LoadValueList { get { return ResourceManager.GetString("LoadValueList"); } }
		internal static string LogIn { get { return ResourceManager.GetString("LogIn"); } }
		internal static string LogOut { get { return ResourceManager.GetString("LogOut"); } }
		/// <summary>
		/// Keys are matched case-sensitively, since ResourceManager.IgnoreCase starts false, so the
		/// lower-case keys here such as mandatory, optional and prohibited must be lower case in
		/// the resx file too.
		/// </summary>
		internal static string mandatory { get { return ResourceManager.GetString("mandatory"); } }
		internal static string MapFileFilter { get { return ResourceManager.GetString("MapFileFilter"); } }
		internal static string MappingInputFileFilter { get { return ResourceManager.GetString("MappingInputFileFilter"); } }
		internal static string MapsAllFilter { get { return ResourceManager.GetString("MapsAllFilter"); } }
		/// <summary>
		/// Minutes and Months both map to the letter M in GetStandardDurationCharacter; going back,
		/// M gives Months through the lookup for letters before T and Minutes through the lookup
		/// for letters after T.
		/// </summary>
		internal static string Minutes { get { return ResourceManager.GetString("Minutes"); } }
		internal static string Months { get { return ResourceManager.GetString("Months"); } }
		/// <summary>
		/// Header of the repository name column in RepositoriesDialog; Template below heads its
		/// templates folder column, both read when the dialog is built.
		/// </summary>
		internal static string Name { get { return ResourceManager.GetString("Name"); } }
		internal static string NameConstraintNarrowed { get { return ResourceManager.GetString("NameConstraintNarrowed"); } }
		internal static string NameTerminologyConstraintAdded { get { return ResourceManager.GetString("NameTerminologyConstraintAdded"); } }
		internal static string NewParticipation { get { return ResourceManager.GetString("NewParticipation"); } }
		internal static string NewTemplate { get { return ResourceManager.GetString("NewTemplate"); } }
		internal static string NoArchetypeMatchesConstraint { get { return ResourceManager.GetString("NoArchetypeMatchesConstraint"); } }
		internal static string NodeNameChange { get { return ResourceManager.GetString("NodeNameChange"); } }
		internal static string NoTerminologyAccess { get { return ResourceManager.GetString("NoTerminologyAccess"); } }
		internal static string notrepeating { get { return ResourceManager.GetString("notrepeating"); } }
		internal static string NotSet { get { return ResourceManager.GetString("NotSet"); } }
		internal static string NoValueMatchProperty { get { return ResourceManager.GetString("NoValueMatchProperty"); } }
		internal static string NullFlavour { get { return ResourceManager.GetString("NullFlavour"); } }
		internal static string OceanTemplateDesigner { get { return ResourceManager.GetString("OceanTemplateDesigner"); } }
		internal static string OpenMap { get { return ResourceManager.GetString("OpenMap"); } }
		internal static string OptBuilderStatus { get { return ResourceManager.GetString("OptBuilderStatus"); } }
		internal static string optional { get { return ResourceManager.GetString("optional"); } }
		internal static string Overwrite { get { return ResourceManager.GetString("Overwrite"); } }
		internal static string OverWritethisEntry { get { return ResourceManager.GetString("OverWritethisEntry"); } }
		internal static string prohibited { get { return ResourceManager.GetString("prohibited"); } }
		internal static string Purpose { get { return ResourceManager.GetString("Purpose"); } }
		internal static string QueryExecutionError { get { return ResourceManager.GetString("QueryExecutionError"); } }
		internal static string QueryNodeProperties { get { return ResourceManager.GetString("QueryNodeProperties"); } }
		internal static string Reload { get { return ResourceManager.GetString("Reload"); } }
		internal static string RemoveArchetype { get { return ResourceManager.GetString("RemoveArchetype"); } }
		internal static string RemoveValueListItem { get { return ResourceManager.GetString("RemoveValueListItem"); } }
		internal static string repeatinglimited { get { return ResourceManager.GetString("repeatinglimited"); } }
		internal static string repeatingnolimit { get { return ResourceManager.GetString("repeatingnolimit"); } }
		internal static string resx { get { return ResourceManager.GetString("resx"); } }
		internal static string ReverttoSaved { get { return ResourceManager.GetString("ReverttoSaved"); } }
		internal static string Save { get { return ResourceManager.GetString("Save"); } }
		internal static string SaveAs { get { return ResourceManager.GetString("SaveAs"); } }
		internal static string SaveChangesTo { get { return ResourceManager.GetString("SaveChangesTo"); } }
		internal static string SaveMap { get { return ResourceManager.GetString("SaveMap"); } }
		internal static string SaveOFMFilter { get { return ResourceManager.GetString("SaveOFMFilter"); } }
		internal static string SaveOPTFilter { get { return ResourceManager.GetString("SaveOPTFilter"); } }
		internal static string SaveTdoFilter { get { return ResourceManager.GetString("SaveTdoFilter"); } }
		internal static string SaveTDSFilter { get { return ResourceManager.GetString("SaveTDSFilter"); } }
		internal static string SaveValueList { get { return ResourceManager.GetString("SaveValueList"); } }
		/// <summary>
		/// Seconds is the last unit GetStandardDurationCharacter tests, and it tests in the order
		/// Years, Months, Weeks, Days, Hours, Minutes, Seconds, so if two units had the same text,
		/// for example Hours and Minutes, that text would get the letter of the one tested first,
		/// here H.
		/// </summary>
		internal static string Seconds { get { return ResourceManager.GetString("Seconds"); } }
		internal static string SelectArchetypeRepositoryFolder { get { return ResourceManager.GetString("SelectArchetypeRepositoryFolder"); } }
		internal static string SelectFolderForOperationalTemplateExport { get { return ResourceManager.GetString("SelectFolderForOperationalTemplateExport"); } }
		internal static string SelectTemplateRepositoryFolder { get { return ResourceManager.GetString("SelectTemplateRepositoryFolder"); } }
		internal static string SelectWorkingArchetypeRepositoryFolder { get { return ResourceManager.GetString("SelectWorkingArchetypeRepositoryFolder"); } }
		internal static string SlotIsFull { get { return ResourceManager.GetString("SlotIsFull"); } }
		internal static string SymbolModified { get { return ResourceManager.GetString("SymbolModified"); } }
		internal static string Template { get { return ResourceManager.GetString("Template"); } }
		internal static string TemplateFileFilter { get { return ResourceManager.GetString("TemplateFileFilter"); } }
		internal static string TemplateNodeProperties { get { return ResourceManager.GetString("TemplateNodeProperties"); } }
		internal static string TemplateProperties { get { return ResourceManager.GetString("TemplateProperties"); } }
		internal static string TemplatesAllFilter { get { return ResourceManager.GetString("TemplatesAllFilter"); } }
		internal static string Terminology { get { return ResourceManager.GetString("Terminology"); } }
		internal static string TextFilesFilter { get { return ResourceManager.GetString("TextFilesFilter"); } }
		internal static string TypesSet { get { return ResourceManager.GetString("TypesSet"); } }
		internal static string UnableToClone { get { return ResourceManager.GetString("UnableToClone"); } }
		internal static string UnableToCloneEx { get { return ResourceManager.GetString("UnableToCloneEx"); } }
		internal static string UpdateValueList { get { return ResourceManager.GetString("UpdateValueList"); } }
		internal static string ValueConstraintNarrowed { get { return ResourceManager.GetString("ValueConstraintNarrowed"); } }
		internal static string ValueFormalismNotLimitedToList { get { return ResourceManager.GetString("ValueFormalismNotLimitedToList"); } }
		internal static string ValueNotLimitedToList { get { return ResourceManager.GetString("ValueNotLimitedToList"); } }
		internal static string ValueQuantityConstraintNarrowed { get { return ResourceManager.GetString("ValueQuantityConstraintNarrowed"); } }
		internal static string ValuesChanged { get { return ResourceManager.GetString("ValuesChanged"); } }
		internal static string ValueTerminologyConstraintAdded { get { return ResourceManager.GetString("ValueTerminologyConstraintAdded"); } }
		internal static string Version { get { return ResourceManager.GetString("Version"); } }
		internal static string ViewHTMLTabular { get { return ResourceManager.GetString("ViewHTMLTabular"); } }
		internal static string ViewHTMLTree { get { return ResourceManager.GetString("ViewHTMLTree"); } }
		internal static string viewscope { get { return ResourceManager.GetString("viewscope"); } }
		internal static string ViewXML { get { return ResourceManager.GetString("ViewXML"); } }
		internal static string Warning { get { return ResourceManager.GetString("Warning"); } }
		/// <summary>
		/// Weeks has no counterpart after T: GetInternationalTimeDurationUnit returns an empty
		/// string for W, and only GetInternationalPeriodDurationUnit maps it to this text.
		/// </summary>
		internal static string Weeks { get { return ResourceManager.GetString("Weeks"); } }
		/// <summary>
		/// If a unit key is missing from the resources, its property returns null, and
		/// GetStandardDurationCharacter then answers a null unit with the letter of the first
		/// missing unit in its order, for example Y when Years is missing, because null == null is
		/// true.
		/// </summary>
		internal static string Years { get { return ResourceManager.GetString("Years"); } }
	}
}
