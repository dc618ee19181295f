/*
 * Unit tests for openEHR reference-model types: archetype and version identifier parsing, ISO 8601
 * validation, ordering of date/times and durations, interval membership, quantity comparison and
 * openEHR terminology lookups. Invalid input is expected to raise PreconditionException from
 * DesignByContract, not to return a failure value. Each test builds its own values, so the tests
 * share no state.
 */
using System;
using System.Linq;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.Terminology;
using Xunit;

namespace TemplateTool.Tests
{
    public class ReferenceModelTests
    {
        /// <summary>
        /// The rejected cases lack the version, lack the "EHR" part of the qualified name, or have
        /// a space in the concept. A hyphen in the concept, as in "device-pump", is accepted.
        /// </summary>
        [Theory]
        [InlineData("openEHR-EHR-OBSERVATION.blood_pressure.v1", true)]
        [InlineData("openEHR-EHR-CLUSTER.device-pump.v2", true)]
        [InlineData("openEHR-EHR-OBSERVATION.blood_pressure", false)]
        [InlineData("openEHR-OBSERVATION.blood_pressure.v1", false)]
        [InlineData("openEHR-EHR-OBSERVATION.blood pressure.v1", false)]
        public void ArchetypeIdIsValidOnlyForQualifiedEntityConceptAndVersion(string value, bool valid)
        {
            // IsValid and the constructor must agree: a valid value is kept unchanged, and an
            // invalid one makes the constructor throw.
            Assert.Equal(valid, ArchetypeId.IsValid(value));
            if (valid)
                Assert.Equal(value, new ArchetypeId(value).Value);
            else
                Assert.Throws<PreconditionException>(() => new ArchetypeId(value));
        }

        [Fact]
        public void ObjectVersionIdSplitsIntoObjectSystemAndVersionTree()
        {
            // The value has three "::"-separated parts: object id, creating system and version
            // tree id. Its trunk version is the first number of "2.1.3", which is "2".
            ObjectVersionId id = new ObjectVersionId("8849182c-82ad-4088-a07f-48ead4180515::example.org::2.1.3");

            Assert.Equal("8849182c-82ad-4088-a07f-48ead4180515", id.ObjectId.Value);
            Assert.Equal("example.org", id.CreatingSystemId.Value);
            Assert.Equal("2", id.VersionTreeId.TrunkVersion);
            // Equality goes by value, so an id rebuilt from the parsed parts equals the parsed
            // one.
            Assert.Equal(id, new ObjectVersionId(id.ObjectId, id.CreatingSystemId, new VersionTreeId("2.1.3")));

            // A new id starts its version tree at "1".
            ObjectVersionId created = ObjectVersionId.CreateNew(new HierObjectId("example.org"));
            Assert.Equal("1", created.VersionTreeId.Value);
        }

        /// <summary>
        /// Refused in turn: a missing version part, version 0, a two-number version "1.2" (while
        /// "2.1.3" is accepted) and an empty object id.
        /// </summary>
        [Theory]
        [InlineData("abc::example.org")]
        [InlineData("abc::example.org::0")]
        [InlineData("abc::example.org::1.2")]
        [InlineData("::example.org::1")]
        public void ObjectVersionIdRefusesMalformedValues(string value)
        {
            Assert.Throws<PreconditionException>(() => new ObjectVersionId(value));
        }

        /// <summary>
        /// Both extended and basic formats are accepted, including a comma fraction and an offset.
        /// 2008 is a leap year, so Feb 29 passes there and fails in 2009. Hour 24 and a space in
        /// place of T are rejected.
        /// </summary>
        [Theory]
        [InlineData("2008-05-13T10:20:30Z", true)]
        [InlineData("20080513T102030,5+0930", true)]
        [InlineData("2008-02-29", true)]
        [InlineData("2009-02-29", false)]
        [InlineData("2008-05-13T24:00:00", false)]
        [InlineData("2008-05-13 10:20", false)]
        public void Iso8601DateTimeValidation(string value, bool valid)
        {
            Assert.Equal(valid, Iso8601DateTime.ValidIso8601DateTime(value));
        }

        [Fact]
        public void DateTimesAreOrderedByTheInstantTheyStandFor()
        {
            // The +09:30 offset is subtracted: 10:20:30 − 9:30 gives 00:50:30 UTC.
            Assert.Equal(new DateTime(2008, 5, 13, 0, 50, 30, DateTimeKind.Utc), Iso8601DateTime.ToDateTime("2008-05-13T10:20:30+09:30"));
            // 10:20 in Adelaide is before 01:00 the same day in UTC.
            Assert.True(new DvDateTime("2008-05-13T10:20:30+09:30").CompareTo(new DvDateTime("2008-05-13T01:00:00Z")) < 0);
            // A value with only a date orders after the last second of the previous day.
            Assert.True(new DvDateTime("2008-05-13").CompareTo(new DvDateTime("2008-05-12T23:59:59")) > 0);
        }

        [Fact]
        public void DurationsParseAndAreOrderedByLength()
        {
            // Durations compare by total length, not field by field. One day (24h) is longer than
            // 23h59m. One month is longer than four weeks (28 days). PT1H30M and PT90M are equal.
            Assert.True(new DvDuration("P1D").CompareTo(new DvDuration("PT23H59M")) > 0);
            Assert.True(new DvDuration("P1M").CompareTo(new DvDuration("P4W")) > 0);
            Assert.Equal(0, new DvDuration("PT1H30M").CompareTo(new DvDuration("PT90M")));
            // Rejected in turn: "P" with no fields, "PT" with no time fields, an hour before any
            // T, a missing P, and a T with nothing after it.
            foreach (string invalid in new[] { "P", "PT", "P1H", "1D", "P1DT" })
                Assert.Throws<PreconditionException>(() => new DvDuration(invalid));
        }

        [Fact]
        public void IntervalHasValuesBetweenItsLimitsCountingOnlyIncludedLimits()
        {
            // The lower limit 60 is included and the upper limit 90 is excluded, so the interval
            // is [60, 90): 89.9 is in, while 90 and 59 are out.
            DvInterval<DvQuantity> normal = new DvInterval<DvQuantity>(
                new DvQuantity(60, "mm[Hg]"), true, false, new DvQuantity(90, "mm[Hg]"), false, false);
            Assert.True(normal.Has(new DvQuantity(60, "mm[Hg]")));
            Assert.True(normal.Has(new DvQuantity(89.9, "mm[Hg]")));
            Assert.False(normal.Has(new DvQuantity(90, "mm[Hg]")));
            Assert.False(normal.Has(new DvQuantity(59, "mm[Hg]")));

            // The four-argument form has an unbounded upper end, so Upper is null and every count
            // from 2 upwards is in the interval.
            DvInterval<DvCount> atLeastTwo = new DvInterval<DvCount>(new DvCount(2), true, false, true);
            Assert.True(atLeastTwo.Has(new DvCount(1000)));
            Assert.False(atLeastTwo.Has(new DvCount(1)));
            Assert.Null(atLeastTwo.Upper);

            // A lower limit above the upper one (5 > 4) is refused.
            Assert.Throws<PreconditionException>(() => new DvInterval<DvCount>(new DvCount(5), true, false, new DvCount(4), true, false));
        }

        [Fact]
        public void QuantitiesCompareByMagnitudeOnlyInTheSameUnits()
        {
            Assert.True(new DvQuantity(1.5, "kg").CompareTo(new DvQuantity(2, "kg")) < 0);
            Assert.Equal(0, new DvQuantity(2, "kg").CompareTo(new DvQuantity(2.0, "kg")));
            // Different units are not converted, so 1500 g against 1 kg throws instead of
            // comparing equal.
            Assert.Throws<PreconditionException>(() => new DvQuantity(1500, "g").CompareTo(new DvQuantity(1, "kg")));
        }
    
        [Fact]
        public void OpenEhrTerminologyGivesTheCodesOfAGroupAndTheirRubrics()
        {
            // The terminology service is built from the configuration source, and the openEHR
            // terminology is taken from it by its id.
            ITerminologyAccess openEhr = TerminologyServiceFactory.Create(ConfigurationSourceFactory.Create()).Terminology("openehr");

            // The codes come back in the group's own order, not sorted.
            Assert.Equal(new[] { "271", "253", "272", "273" }, openEhr.CodesForGroupId("null flavours").Select(code => code.CodeString));
            Assert.Equal("openehr", openEhr.CodesForGroupId("null flavours")[0].TerminologyId.Value);
            Assert.Equal("event", openEhr.RubricForCode("433", "en"));
            // An unknown group throws instead of giving an empty list.
            Assert.Throws<PreconditionException>(() => openEhr.CodesForGroupId("no such group"));
        }
    }
}
