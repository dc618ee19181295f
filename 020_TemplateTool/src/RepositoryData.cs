using System;

/// <summary>
/// One repository of the settings' list: its name and the folders of its archetypes, working
/// archetypes and templates.
/// </summary>
[Serializable]
public class RepositoryData
{
	public RepositoryData()
	{
	}

	public RepositoryData(string repositoryName)
	{
		RepositoryName = repositoryName;
	}

	public string RepositoryName { get; set; }

	public string Description { get; set; }

	public string ArchetypesPath { get; set; }

	public string WorkingArchetypesPath { get; set; }

	public string TemplatesPath { get; set; }
}
