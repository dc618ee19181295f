/*
 * Exception type built from a message, optionally wrapping an inner exception as its cause.
 */
using System;


namespace TalroTor.EhrBank {
 public class VersionExistsException: ApplicationException {
  public VersionExistsException(string message): base(message) {}
  public VersionExistsException(string message, Exception innerException): base(message, innerException) {}
 }
}
