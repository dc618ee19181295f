using System;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;
using EhrReaders.Template;

namespace TemplateTool
{
	/// <summary>
	/// Represents a ConstraintArray to the designer.
	/// </summary>
	internal class ConstraintArray : ArrayConverter
	{
		/// <summary>
		/// Converts the object to the specified type.
		/// </summary>
		/// <param name="context">Defines the context of the ITypeDescriptor.</param>
		/// <param name="culture">Defines the culture which is used when converting the value to a string.</param>
		/// <param name="value">Defines the ValueType which has to be converted.</param>
		/// <param name="destType">Defines the desired data type.</param>
		/// <returns>Returns the input value in the desired type.</returns>
		public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destType)
		{
			if (value != null && ((Array)value).Length > 0)
			{
				int length = 0;
				if (destType == typeof(string) && value is dictionaryItem[] )
				{			
					dictionaryItem[] dictItems = value as dictionaryItem[];
					string metaData = dictItems[0].key;
					if (metaData.StartsWith("MetaDataSet:"))
					{
						return metaData.Substring(12);
					}
					else
					{
						return dictItems.Select(v => v.key + ": " + v.value) // create string:string pairs
						.Aggregate((v1, v2) => v1 + "; " + v2);
					}

				}

				else if (destType == typeof(string) && value is Regex[] )
					{
						length = ((Regex[])value).Length;	
		
						if (length > 0)
						{
							return "Constraints: " + length;
						}
						else
						{
							return "No Constraints";
						}
					}

				else if (destType == typeof(string) && value is string[] )
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						string [] strArray = (string[]) value;
						for (int i = 0; i < strArray.Length; i++)
						{
							if (!String.IsNullOrEmpty(strArray[i]) && (strArray[i].IndexOf('|') >= 0))
							{
								sb.AppendFormat("{0}; ", strArray[i].Substring(strArray[i].IndexOf('|') + 1));
							}
							else
								sb.AppendFormat("{0}; ", strArray[i]);
						}
						return sb.ToString(0, sb.Length-2);
					}

				else if (destType == typeof(string) && value is ListValueItem[])
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						for (int i = 0; i < ((ListValueItem[])value).Length; i++)
						{
							if (((ListValueItem[])value)[i].StateOfValue == ListValueItem.ValueState.ValueFromDb ||
							    ((ListValueItem[])value)[i].StateOfValue == ListValueItem.ValueState.Added)
							{
								string listValue = ((ListValueItem[])value)[i].ToString();

								if (((ListValueItem[])value)[i].ToString().IndexOf('|') >= 0)
								{
									sb.AppendFormat("{0}; ", listValue.Substring (listValue.IndexOf('|') + 1));
								}
								else
								{
									sb.AppendFormat("{0}; ", listValue);				
								}
							}
						}
						if (sb.Length > 2)
						{
							return sb.ToString(0, sb.Length - 2);
						}
						else
						{
							return InternationalisationText.NotSet;
						}
					}

				else return base.ConvertTo(context, culture, value, destType);
			}

			else return InternationalisationText.NotSet;
		
		}

	}


}
