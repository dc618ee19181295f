using System;
using System.Collections.Generic;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Common.Generic
{
	public abstract class PARTY_PROXY
	{
	}
}
