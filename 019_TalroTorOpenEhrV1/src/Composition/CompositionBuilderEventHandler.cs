namespace TalroTor.OpenEhrV1.Composition
{
    /// <summary>
    /// Handles a node added by an ICompositionBuilder.
    /// </summary>
    public delegate void CompositionBuilderEventHandler(object sender, CompositionBuilderEventArgs e);
}
