/*
 * Covers archetype-id parsing and value constraints in the EHR data-type classes. The tests build
 * RepositoryArchetypeID from a file path, check id syntax with ARCHETYPE_ID.IsValid, and set text,
 * coded-text and quantity values from strings against their constraints. A refused value raises
 * PreconditionException and, where checked, leaves the earlier value in place.
 */
using System.Collections;
using DesignByContract;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Xunit;

namespace TemplateTool.Tests
{
    public class EhrClassesArchetypeIdTests
    {
        [Fact]
        public void RepositoryArchetypeIdIsMadeFromTheFileName()
        {
            // The id is the file name with its .adl extension dropped, and Path keeps the full
            // path as given.
            var id = new RepositoryArchetypeID("/repository/openEHR-EHR-OBSERVATION.blood_pressure.v1.adl", true);

            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", id.Value);
            Assert.Equal("OBSERVATION", id.RmEntity);
            // ToString returns only the version part with a leading space, not the whole id.
            Assert.Equal(" v1", id.ToString());
            Assert.Equal("/repository/openEHR-EHR-OBSERVATION.blood_pressure.v1.adl", id.Path);
        }

        [Fact]
        public void RepositoryArchetypeIdRefusesAFileNotNamedAfterAnArchetype()
        {
            // A file name that is not an archetype id fails the constructor's precondition instead
            // of giving an id.
            Assert.Throws<PreconditionException>(() => new RepositoryArchetypeID("/repository/blood pressure.adl", true));
        }

        [Theory]
        [InlineData("openEHR-EHR-CLUSTER.device-infusion_pump.v1", true)]
        [InlineData("openEHR-EHR-SECTION.vital_signs.v2.1", true)]
        [InlineData("openEHR-EHR-OBSERVATION.blood_pressure", false)]
        [InlineData("openEHR-EHR.blood_pressure.v1", false)]
        [InlineData("openEHR-EHR-OBSERVATION.blood pressure.v1", false)]
        public void ArchetypeIdSyntax(string id, bool valid)
        {
            // From these cases, a valid id needs the three-part prefix, a concept that may hold -
            // and _ but no spaces, and a version, where v2.1 also passes.
            Assert.Equal(valid, ARCHETYPE_ID.IsValid(id));
        }
    }

    public class EhrClassesConstraintTests
    {
        [Fact]
        public void TextConstraintWithAListAcceptsOnlyListedTexts()
        {
            var constraint = new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.Text);
            // With a Text-type constraint and a list of DV_TEXT items, only those texts are
            // allowed.
            constraint.AllowedValues = new ArrayList { new DV_TEXT("Left"), new DV_TEXT("Right") };
            var text = new DV_TEXT(constraint);

            Assert.True(text.isAllowedValue("Left"));
            Assert.False(text.isAllowedValue("Both"));
            // SetFromString checks the value first, so after the refused "Both" the text is still
            // Right.
            text.SetFromString("Right");
            Assert.Equal("Right", text.Text);
            Assert.Throws<PreconditionException>(() => text.SetFromString("Both"));
            Assert.Equal("Right", text.Text);
        }

        [Fact]
        public void TermSetAcceptsOnlyItsCodes()
        {
            var constraint = new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.TermSetOnly);
            // TermSetOnly allows only coded values from the list, matched by their code.
            constraint.AllowedValues = new ArrayList { new DV_CODED_TEXT("Present", "at0001", "local", "") };
            var coded = new DV_CODED_TEXT(constraint);

            // The string form is terminology::code|text|, and both the code and the text are taken
            // from it.
            coded.SetFromString("local::at0001|Present|");
            Assert.Equal("at0001", coded.DefiningCode.CodeString);
            Assert.Equal("Present", coded.Text);
            Assert.Throws<PreconditionException>(() => coded.SetFromString("local::at0002|Absent|"));
        }

        [Fact]
        public void QuantityIsCheckedAgainstTheRangeOfItsUnit()
        {
            var unit = new CONSTRAINT_QUANTITY_UNIT { Unit = "mm[Hg]" };
            // |0.0..<1000.0| includes 0 and excludes 1000, so 120 passes while 1000 and -1 are
            // both refused.
            unit.SetLimitsFromString("|0.0..<1000.0|");
            var quantity = new DV_QUANTITY(new CONSTRAINT_QUANTITY());
            // The unit is registered under its name, so a value in any other unit, such as kPa, is
            // refused.
            quantity.DataConstraint.AllowedUnits.Add(unit.Unit, unit);

            Assert.True(unit.IncludesMinimum);
            Assert.False(unit.IncludesMaximum);
            quantity.SetFromString("120 mm[Hg]");
            Assert.Equal("120 mm[Hg]", quantity.ToString());
            Assert.Throws<PreconditionException>(() => quantity.SetFromString("1000 mm[Hg]"));
            Assert.Throws<PreconditionException>(() => quantity.SetFromString("-1 mm[Hg]"));
            Assert.Throws<PreconditionException>(() => quantity.SetFromString("12 kPa"));
        }
    }
}
