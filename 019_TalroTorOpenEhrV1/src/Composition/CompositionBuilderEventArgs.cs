using System;

namespace TalroTor.OpenEhrV1.Composition
{
    /// <summary>
    /// The path of the node an ICompositionBuilder added.
    /// </summary>
    public class CompositionBuilderEventArgs : EventArgs
    {
        private readonly string path;

        public CompositionBuilderEventArgs(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }
    }
}
