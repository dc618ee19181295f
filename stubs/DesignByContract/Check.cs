// Stand-in for the DesignByContract library (Check), which no package registry serves.
// Only the members the project calls: Check.Require, with and without a message.
using System;

namespace DesignByContract
{
    public static class Check
    {
        public static void Require(bool assertion)
        {
            Require(assertion, "Precondition failed.");
        }

        public static void Require(bool assertion, string message)
        {
            if (!assertion)
                throw new PreconditionException(message);
        }
    }

    public class PreconditionException : Exception
    {
        public PreconditionException(string message) : base(message) { }
    }
}
