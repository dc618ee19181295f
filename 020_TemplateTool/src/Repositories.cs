using System;
using System.Collections.Generic;

/// <summary>
/// The repositories the user has set up, kept in the user settings.
/// </summary>
[Serializable]
public class Repositories : List<RepositoryData>
{
}
