namespace TemplateTool.FormDesigner
{
    /// <summary>
    /// Informum, that session to virtual or hybrid EHR has been opened.
    /// </summary>
    /// <param name="sessionId">Session Identifier</param>
    public delegate void SessionOpenedEventHandler(string sessionId);

    /// <summary>
    /// Informum, that session to virtual or hybrid EHR has been closed.
    /// </summary>
    public delegate void SessionClosedEventHandler();
}
