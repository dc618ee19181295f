using System.Collections.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrReaders
{
	/// <summary>
	/// The term bindings of one archetype: for each bound node id, the code of an external
	/// terminology it stands for.
	/// </summary>
	public class Bindings
	{
		private readonly Dictionary<string, CODE_PHRASE> _bindings = new Dictionary<string, CODE_PHRASE>();

		internal void Add(string a_nodeId, CODE_PHRASE a_code)
		{
			_bindings[a_nodeId] = a_code;
		}

		public bool HasBinding(string a_nodeId)
		{
			return _bindings.ContainsKey(a_nodeId);
		}

		public TerminologyPhrase TerminologyPhraseForCode(string a_nodeId)
		{
			CODE_PHRASE code = _bindings[a_nodeId];
			return new TerminologyPhrase(code.TerminologyID.Value, code.CodeString);
		}
	}

	/// <summary>A code of a terminology a node is bound to.</summary>
	public class TerminologyPhrase
	{
		public TerminologyPhrase(string a_terminology, string a_code)
		{
			Terminology = a_terminology;
			Code = a_code;
		}

		public string Terminology { get; private set; }
		public string Code { get; private set; }
	}
}
