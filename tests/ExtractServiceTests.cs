/*
 * Builds a default EHR extract holding one versioned blood-pressure composition and sends it
 * through the configured extract service. It then loads the file written to the ExtractDrop folder
 * beside the test assembly. The written XML is queried in the openEHR namespace for the EHR id and
 * for the magnitude of item at0004.
 */
using System;
using System.IO;
using System.Xml;
using TalroTor.EhrExtract;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Extract.EhrExtract;
using TalroTor.OpenEhrV1.Support.Identification;
using Xunit;

namespace TemplateTool.Tests
{
    public class ExtractServiceTests
    {
        [Fact]
        public void ConfiguredFileExtractServiceWritesTheExtractIntoItsDropFolder()
        {
            string drop = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExtractDrop");
            // Created here so the folder exists before the service writes into it.
            Directory.CreateDirectory(drop);
            IExtractService service = ExtractServiceFactory.CreateExtractService();
            Extract extract = ExtractFactory.Create().CreateDefaultEhrExtract(
                new HierObjectId("test.system"), new HierObjectId("ehr1"), new PartyIdentified("Ann Jones"));
            XVersionedObject<Composition> composition = new XVersionedObject<Composition>();
            composition.Uid = new HierObjectId("8849182c-82ad-4088-a07f-48ead4180515");
            composition.Versions = new TalroTor.OpenEhrV1.Support.Assumed.List<TalroTor.OpenEhrV1.Common.ChangeControl.OriginalVersion<Composition>>();
            // The composition and its version come from RmXmlTests helpers, so the magnitude
            // checked below is the one those helpers build.
            composition.Versions.Add(RmXmlTests.Version(RmXmlTests.BloodPressureComposition()));
            ((EhrExtractContent)extract.Chapters[0].Content).AddComposition(composition);

            service.SendExtract(extract);

            Assert.IsType<FileExtractService>(service);
            XmlDocument written = new XmlDocument();
            // The file is named after the extract's uid with an .xml extension.
            written.Load(Path.Combine(drop, extract.Uid.Value + ".xml"));
            XmlNamespaceManager namespaces = new XmlNamespaceManager(written.NameTable);
            // The elements are in the openEHR namespace, so XPath needs a prefix bound to it.
            namespaces.AddNamespace("oe", "http://schemas.openehr.org/v1");
            Assert.Equal("extract", written.DocumentElement.LocalName);
            Assert.Equal("ehr1", written.SelectSingleNode("/oe:extract/oe:chapters/oe:entity_identifier/oe:entity_id/oe:value", namespaces).InnerText);
            // The // step finds the at0004 item anywhere under the version data, however deep its
            // clusters are nested.
            Assert.Equal("120", written.SelectSingleNode("//oe:compositions/oe:versions/oe:data//oe:items[@archetype_node_id='at0004']/oe:value/oe:magnitude", namespaces).InnerText);
        }
    }
}
