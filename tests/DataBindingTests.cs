/*
 * Tests that the designer's data-bound controls carry values between the openEHR model and the
 * screen. The first test opens a session on the EHR gate, creates an EHR and a composition from an
 * encounter that has no systolic element, binds a quantity control through an EhrBindingSource to
 * the gate's context compositions by path, and checks that an edit in the control ends up in the
 * composition at that path. The other two tests set the BindingValue of a multimedia control and
 * of a proportion control directly and read back the image or the proportion, with no server
 * involved.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TalroTor.ComposEhr.WinControls;
using TalroTor.EhrGateApi;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using Xunit;
using OeList = TalroTor.OpenEhrV1.Support.Assumed;

namespace TemplateTool.Tests
{
    /// <summary>
    /// Tests in the "EHR server" xUnit collection do not run in parallel with each other, so this
    /// class and EhrGateTests never use the server at the same time.
    /// </summary>
    [Collection("EHR server")]
    public class DataBindingTests
    {
        /// <summary>
        /// NewEncounter leaves this element out, so the element the binding test reads back here
        /// has to come from the control's write.
        /// </summary>
        private const string SystolicPath = "/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]/data[at0001]/events[at0002]/data[at0003]/items[at0004]";

        /// <summary>
        /// An encounter of the test repository's "Clinic blood pressure" template whose reading
        /// holds the diastolic pressure only.
        /// </summary>
        private static Composition NewEncounter()
        {
            Element diastolic = new Element { ArchetypeNodeId = "at0005", Name = new DvText("Diastolic"), Value = new DvQuantity(80, "mm[Hg]") };
            ItemTree tree = new ItemTree { ArchetypeNodeId = "at0003", Name = new DvText("blood pressure"), Items = new OeList.List<Item> { diastolic } };
            PointEvent<ItemStructure> anyEvent = new PointEvent<ItemStructure> { ArchetypeNodeId = "at0002", Name = new DvText("any event"), Data = tree,
                Time = new DvDateTime("2026-12-14T09:00:00") };
            History<ItemStructure> history = new History<ItemStructure> { ArchetypeNodeId = "at0001", Name = new DvText("history"), Origin = new DvDateTime("2026-12-14T09:00:00"),
                Events = new OeList.List<Event<ItemStructure>> { anyEvent } };
            // Language and encoding are set on the observation, and language, territory and
            // composer on the composition, so the encounter is filled in before the gate receives
            // it.
            Observation observation = new Observation { ArchetypeNodeId = "openEHR-EHR-OBSERVATION.blood_pressure.v1", Name = new DvText("Blood pressure"),
                ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-OBSERVATION.blood_pressure.v1"), null, "1.0.1"), Data = history,
                Language = new CodePhrase("en", "ISO_639-1"), Encoding = new CodePhrase("UTF-8", "IANA_character-sets") };
            return new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter"),
                ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-COMPOSITION.encounter.v1"), new TemplateId("Clinic blood pressure"), "1.0.1"),
                Category = new DvCodedText("event", "433", "openehr"), Language = new CodePhrase("en", "ISO_639-1"),
                Territory = new CodePhrase("GB", "ISO_3166-1"), Composer = new PartyIdentified("Dr Ada Clinician"),
                Content = new OeList.List<ContentItem> { observation } };
        }

        [Fact]
        public void QuantityControlBoundToACompositionPathWritesItsValueIntoTheComposition()
        {
            // the designer names the folder of the openEHR terminology as it starts
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            // The using block disposes the gate even when an assertion throws before CloseSession
            // is reached.
            using (EhrGate gate = new EhrGate())
            {
                // The result of AuthenticateUser goes straight into OpenSession. The EHR is then
                // created, opened, made current and given an open contribution, in the same order
                // as the gate test in EhrGateTests.
                gate.OpenSession("clinician", gate.AuthenticateUser("clinician", "secret"));
                // A new GUID as the subject id gives each run its own EHR.
                string ehrId = gate.CreateEhr(Guid.NewGuid().ToString(), "patients", "Template Designer");
                gate.OpenEhr(ehrId);
                gate.UseEhr(ehrId);
                gate.CreateContribution();
                // The builder is kept so the value the binding writes can be read back through it
                // rather than through the control.
                ICompositionBuilder composition = gate.CreateComposition("Clinic blood pressure", NewEncounter());

                EhrBindingSource source = new EhrBindingSource();
                // The data member "Systolic" is mapped to SystolicPath with the DvQuantity type.
                // The control's binding below refers to that name, not to the path.
                source.EhrBindings.Add("Systolic", SystolicPath, typeof(DvQuantity));
                source.DataSource = gate.ContextCompositions;
                DV_Quantity systolic = new DV_Quantity();
                // mm[Hg] is the only unit offered, and it is the unit the assertion expects on the
                // written quantity.
                systolic.Units = new ArrayList { "mm[Hg]" };
                // The control needs a shown parent form to be validated. Bindings default to the
                // OnValidation update mode, so setting ElementValue alone does not reach the
                // composition; ValidateChildren is what pushes it through.
                using (Form form = new Form())
                {
                    form.Controls.Add(systolic);
                    systolic.DataBindings.Add("BindingValue", source, "Systolic");
                    form.Show();
                    systolic.ElementValue = "120";
                    form.ValidateChildren();
                }

                // The text "120" must come back as magnitude 120 with the control's single unit.
                DvQuantity written = (DvQuantity)((Element)composition.ItemAtPath(SystolicPath)).Value;
                Assert.Equal(120, written.Magnitude);
                Assert.Equal("mm[Hg]", written.Units);
                gate.CloseSession();
            }
        }

        [Fact]
        public void APictureBoundToAMultimediaValueShowsItsImage()
        {
            byte[] bitmap;
            // A 3 by 2 bitmap is encoded as BMP bytes. The control is given only those encoded
            // bytes, so a 3 by 2 Image shows it decoded them.
            using (var image = new System.Drawing.Bitmap(3, 2))
            using (var stream = new System.IO.MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                bitmap = stream.ToArray();
            }
            var picture = new DV_Multimedia();

            // The bytes, the image/bmp media type and bitmap.Length are given; every other
            // argument is null.
            picture.BindingValue = new TalroTor.OpenEhrV1.DataTypes.Encapsulated.DvMultimedia(null, null, null, null, bitmap,
                new CodePhrase("image/bmp", "IANA_media-types"), null, null, null, bitmap.Length, null);

            Assert.Equal(new System.Drawing.Size(3, 2), picture.Image.Size);
        }

        [Fact]
        public void AProportionBoxShowsEachKindAsTextItReadsBackAsTheSameProportion()
        {
            DV_Proportion box = new DV_Proportion();
            // One proportion of each kind tested: 1/128 ratio, 0.7 unitary, 3/4 fraction and
            // 75/100 percent. Each one is set and read back, and numerator, denominator and kind
            // must all survive the text shown in the box.
            foreach (DvProportion value in new[] { new DvProportion(1, 128, ProportionKind.Ratio), new DvProportion(0.7f, 1, ProportionKind.Unitary),
                new DvProportion(3, 4, ProportionKind.Fraction), new DvProportion(75, 100, ProportionKind.Percent) })
            {
                box.BindingValue = value;
                DvProportion back = (DvProportion)box.BindingValue;
                Assert.Equal(new object[] { value.Numerator, value.Denominator, value.Type }, new object[] { back.Numerator, back.Denominator, back.Type });
            }
            // After the loop the box still holds the last value, 75/100 as a percent, shown as
            // "75%".
            Assert.Equal("75%", box.Text);
        }
    }
}
