using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
}
