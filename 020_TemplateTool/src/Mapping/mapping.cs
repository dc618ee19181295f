using System.Data;

namespace TemplateTool.Mapping
{
	/// <summary>
	/// A map (.eam): the template and input files it joins (dtMap), and one row for each
	/// template path mapped to an input (dtMappings).
	/// </summary>
	public class mapping : DataSet
	{
		private readonly DataTable map = new DataTable("dtMap");
		private readonly DataTable mappings = new DataTable("dtMappings");

		public mapping()
		{
			DataSetName = "mapping";
			map.Columns.Add("TemplateFile", typeof(string));
			map.Columns.Add("InputFile", typeof(string));
			foreach (string column in new string[] { "TemplatePath", "Attribute", "DataType", "Input", "Type", "Test", "ClassType", "Note" })
			{
				mappings.Columns.Add(column, typeof(string));
			}
			mappings.Columns.Add("Result", typeof(bool));
			Tables.Add(map);
			Tables.Add(mappings);
		}

		public DataTable dtMap
		{
			get { return map; }
		}

		public DataTable dtMappings
		{
			get { return mappings; }
		}
	}
}
