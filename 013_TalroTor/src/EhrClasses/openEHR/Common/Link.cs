using System;
using System.Collections.Generic;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Common
{
	public class Link
	{
	}
}
