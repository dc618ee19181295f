namespace TemplateTool
{
	/// <summary>
	/// Drop-down property editor of the formalisms a parsable value may have: the formalisms are a
	/// list of values, chosen as any list constraint is.
	/// </summary>
	public class FormalismEditorPresenter : ListConstraintEditor
	{
	}
}
