/*
 * Event arguments that carry any object together with the dockedFormType of the window that raised
 * the event. Both values can be changed after construction.
 */
using System;

namespace TemplateTool
{
    public class UpdatePropertiesEventArgs : EventArgs
    {
        dockedFormType source;
        object propertyObject;

        /// <summary>
        /// Takes the object first and the source window type second, which is the reverse of the
        /// property order.
        /// </summary>
        public UpdatePropertiesEventArgs(object propObject, dockedFormType srce)
        {
            source = srce;
            propertyObject = propObject;
        }

        public dockedFormType Source
        {
            get { return source; }
            set { source = value; }
        }

        public Object PropertyObject
        {
            get { return propertyObject; }
            set { propertyObject = value; }
        }
    }
}
