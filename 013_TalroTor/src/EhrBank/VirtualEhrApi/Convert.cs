/*
 * Turns results from the openEHR XML binding into TalroTor reference-model objects. Callers use
 * the public ConvertResult, which returns values that already implement IRmType unchanged and
 * sends any DATA_VALUE to the library's ToDataValue. Otherwise it finds the private ConvertResult
 * overload whose parameter type equals the runtime type and invokes it by reflection. Most
 * overloads forward to a matching OpenEhrV1.Convert method, primitive ones return their argument,
 * and the list and array overloads call back into the public method for each element.
 */
using TalroTor.OpenEhrV1;
using OpenEhr.V1.Its.Xml;
using OCM = OpenEhr.V1.Its.Xml.RM;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrBank.VirtualEhrApi
{
	public class Convert
	{
		#region ConvertResults
		/// <summary>
		/// These hold the overload currently being invoked and its argument, so a nested public
		/// call that would repeat exactly the same dispatch can be detected; each dispatch restores
		/// them on exit.
		/// </summary>
		private System.Reflection.MethodInfo lastMethod;
		private object lastResult;

		/// <summary>
		/// Entry point for all conversions: a null result throws ArgumentNullException, and a value
		/// with no matching overload ends in the not-implemented exception at the end.
		/// </summary>
		public object ConvertResult(object result) 
		{
			if (result == null) {
				throw new System.ArgumentNullException("result");
			}
			IRmType ormRes = result as IRmType;
			if (ormRes != null) {
				return ormRes;
			}

			// Any object that is a DATA_VALUE goes to ToDataValue here, without reflection.
			OCM::DATA_VALUE dataValue = result as OCM::DATA_VALUE;
			if (dataValue != null) {
				return OpenEhrV1.Convert.ToDataValue(dataValue);
			}

            System.Reflection.MethodInfo m;
			try 
			{
                // ExactBinding with the runtime type means only an overload whose parameter is
                // exactly that type is found: a List<object> matches the list overload, but a
                // List<string> or a string[] finds nothing and ends in the not-implemented
                // exception. The NonPublic flag keeps this public method out of the search.
                m = GetType().GetMethod("ConvertResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.ExactBinding, System.Type.DefaultBinder, new System.Type[]{result.GetType()}, new System.Reflection.ParameterModifier[]{});
				if (m != null)
				{
					// A nested call repeating the running overload on the same object is not
					// invoked again and falls through to the exception, which keeps a
					// self-dispatching overload from recursing.
					if (m!=lastMethod || result!=lastResult) 
					{
						// The previous pair is restored in finally, so after a nested conversion
						// returns or throws, the guard again describes the outer call.
						System.Reflection.MethodInfo prevMethod = lastMethod;
						object prevResult = lastResult;
						lastMethod=m;
						lastResult= result;
						try
						{
							return m.Invoke(this, new object[] { result });
						}
						finally
						{
							lastMethod = prevMethod;
							lastResult = prevResult;
						}
					}
				}
			} 
			catch (System.Exception e) 
			{
				// Invoke wraps an overload's exception in a TargetInvocationException, so its
				// inner exception is rethrown to give the caller the overload's own exception;
				// other exceptions, such as those from GetMethod, are rethrown as they are.
				if (e.InnerException != null) 
				{
					throw e.InnerException;
				}
				else 
				{
					throw e;
				}
			}
			// Reached when no exact overload exists or when the guard skipped a repeated dispatch.
			throw new System.Exception("The method 'ConvertResult' with parameter type '" + result.GetType().ToString() + "' is not implemented.");
		}
		#endregion

		#region result transfrom
		private object ConvertResult(OCM::ORIGINAL_VERSION result)
		{
			return OpenEhrV1.Convert.ToVersion<TalroTor.OpenEhrV1.Composition.Composition>(result);
		}
		private object ConvertResult(OCM::HIER_OBJECT_ID result)
		{
			return OpenEhrV1.Convert.ToObjectId(result);
		}
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_DATE_TIME result)
		{
			return OpenEhrV1.Convert.ToDataValue(result);
		} 
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_QUANTITY result)
        {
            return OpenEhrV1.Convert.ToDataValue(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_COUNT result)
        {
            return OpenEhrV1.Convert.ToDataValue(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_ORDINAL result)
        {
            return OpenEhrV1.Convert.ToDataValue(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_PROPORTION result)
        {
            return OpenEhrV1.Convert.ToDataValue(result);
        }
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.ELEMENT result)
		{
			return OpenEhrV1.Convert.ToLocatable(result);
		}
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.SECTION result)
        {
            return OpenEhrV1.Convert.ToLocatable(result);
        }
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.GENERIC_ID result)
		{
			return OpenEhrV1.Convert.ToObjectId(result);
		}
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.PARTY_REF result)
        {
            return OpenEhrV1.Convert.ToObjectRef(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.PARTY_SELF result)
        {
            return OpenEhrV1.Convert.ToPartyProxy(result);
        }
        /// <summary>
        /// Primitive results pass through unchanged. They still need their own overloads because
        /// dispatch requires an exact type match, so a decimal or short, for example, is rejected.
        /// </summary>
        private object ConvertResult(System.DateTime result)
        {
            return result;
        }
        private object ConvertResult(string result)
        {
            return result;
        }
        private object ConvertResult(bool result)
        {
            return result;
        }
        private object ConvertResult(double result)
        {
            return result;
        }
        private object ConvertResult(int result)
        {
            return result;
        }
        private object ConvertResult(long result)
        {
            return result;
        }
        private object ConvertResult(float result)
        {
            return result;
        }


		/// <summary>
		/// Each element goes through the public method, so it takes the full dispatch path. Nulls
		/// are kept in place rather than converted, and the output keeps the input's order and
		/// count.
		/// </summary>
		private object ConvertResult(System.Collections.Generic.List<object> results) 
		{
			System.Collections.Generic.List<object> result=new System.Collections.Generic.List<object>();
			foreach (object r in results)
			{
				object o=r;
				if (r!=null) 
					o=ConvertResult(r);
				result.Add(o);
			}
			return result;
		}
		/// <summary>
		/// Works like the list overload; an array input also yields a List&lt;object&gt;, not an
		/// array.
		/// </summary>
		private object ConvertResult(System.Object[] results) 
		{
			System.Collections.Generic.List<object> result=new System.Collections.Generic.List<object>();
			foreach (object r in results)
			{
				object o=r;
				if (r!=null) 
					o=ConvertResult(r);
				result.Add(o);
			}
			return result;
		}
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_TEXT result)
		{
			return OpenEhrV1.Convert.ToDataValue(result);
		}




		private object ConvertResult(OCM::CODE_PHRASE result)
		{
			return OpenEhrV1.Convert.ToCodePhrase(result);
		}
		private object ConvertResult(OCM::TERM_MAPPING result)
		{
			return OpenEhrV1.Convert.ToTermMapping(result);
		}
		/// <summary>
		/// Built directly from the XML fields rather than through the library, so a missing
		/// defining_code or terminology_id causes a NullReferenceException.
		/// </summary>
		private object ConvertResult(OCM::DV_CODED_TEXT result)
		{
			DvCodedText r=new DvCodedText(result.value, result.defining_code.code_string,
				result.defining_code.terminology_id.value);
			return r;
		}
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_MULTIMEDIA result)
		{
			return OpenEhrV1.Convert.ToDataValue(result);
		}
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_PARSABLE result)
		{
			return OpenEhrV1.Convert.ToDataValue(result);
		}
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.FEEDER_AUDIT result)
		{
			return OpenEhrV1.Convert.ToFeederAudit(result);
		}
		private object ConvertResult(OpenEhr.V1.Its.Xml.RM.DV_BOOLEAN result)
		{
			return OpenEhrV1.Convert.ToDataValue(result);
		}
		private object ConvertResult(OCM::OBSERVATION result)
		{
			return OpenEhrV1.Convert.ToLocatable(result);
		}
		private object ConvertResult(OCM::EVALUATION result)
		{
			return OpenEhrV1.Convert.ToLocatable(result);
		}
		private object ConvertResult(OCM::INSTRUCTION result)
		{
            return OpenEhrV1.Convert.ToLocatable(result);
		}
		private object ConvertResult(OCM::ACTION result)
		{
            return OpenEhrV1.Convert.ToLocatable(result);
		}
		private object ConvertResult(OCM::CLUSTER result)
		{
            return OpenEhrV1.Convert.ToLocatable(result);
		}
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.ADMIN_ENTRY result)
        {
            return OpenEhrV1.Convert.ToLocatable(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.COMPOSITION result)
        {
            return OpenEhrV1.Convert.ToLocatable(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.POINT_EVENT result)
        {
            return OpenEhrV1.Convert.ToLocatable(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.INTERVAL_EVENT result)
        {
            return OpenEhrV1.Convert.ToLocatable(result);
        }
        private object ConvertResult(OpenEhr.V1.Its.Xml.RM.OBJECT_VERSION_ID Result)
        {
            return new ObjectVersionId(Result.value);
        }


		#endregion
	}	
}
