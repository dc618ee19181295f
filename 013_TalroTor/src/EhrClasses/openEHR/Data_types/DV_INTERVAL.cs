using System;
using System.Collections.Generic;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	public class DV_INTERVAL<T> : DATA_VALUE, iInterval where T : DV_ORDERED
	{
	}
}
