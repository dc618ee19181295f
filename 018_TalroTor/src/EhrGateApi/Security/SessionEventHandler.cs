/*
 * Declares an internal delegate for session events, using the standard sender-and-EventArgs
 * handler shape.
 */
using System;

namespace TalroTor.EhrGateApi.Security
{
    internal delegate void SessionEventHandler(object sender, EventArgs e);
}
