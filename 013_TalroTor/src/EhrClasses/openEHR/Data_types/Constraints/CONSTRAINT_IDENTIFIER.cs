using System;
using System.Collections.Generic;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	public class CONSTRAINT_IDENTIFIER : CONSTRAINT
	{
	}
}
