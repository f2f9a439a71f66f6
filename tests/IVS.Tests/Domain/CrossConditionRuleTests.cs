/*
 * Checks that cross-condition rules written in a job type's schema annotations, and parsed into
 * each parameter's rule set, act on other parameters once the general rules manager has subscribed
 * the job. The constructor builds the job from the inline schema and subscribes it, so every test
 * starts from the schema defaults with rules already applied. Each test then sets an owning
 * parameter through the typed accessors and reads the visibility, range, choices or value of the
 * affected parameter, tracing the rule's attributes by hand. One test reads the parsed rule lists
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BaseInterfaces.CrossConditionRules;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using Managers;
using Utilities;
using Xunit;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// Cross-condition rules as the device's schema declares them on a parameter and as the
    /// general rules manager runs them when that parameter changes while a job is edited.
    /// </summary>
    [Collection("Domain objects")]
    public class CrossConditionRuleTests
    {
        // A job type whose parameters carry one rule of each kind in their schema annotation.
        private const string Schema = @"<?xml version='1.0' encoding='utf-8'?>
<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:solverel='urn:ivs:schema-appinfo' version='1.0.0'>
  <xs:complexType name='jobType'><xs:sequence>
    <xs:element name='mode' type='paramEnumMode'><xs:annotation><xs:appinfo>
      <solverel:translationid value='mode'/>
      <solverel:default value='0'/>
      <solverel:RHideRuleType_2 affected='../detail' affecting='.' affectingrange='V1' rangeoperator='in value range'/>
      <solverel:REnableRuleType affected='../speed' affecting='.' affectingrange='V1:V2' rangeoperator='in value range'/>
      <solverel:RSetChooseRuleType affected='../target' affectingleft='.' affectingright='V2' operator='EQ' sourceleft='V7' sourceright='V3'/>
      <solverel:RCondRangeRuleType affected='../speed' affectingleft='.' affectingright='V2' condoperator='EQ' rangeoperator='in value range' range='V10:V20'/>
      <solverel:RCondRangeRuleType affected='../level' affectingleft='.' affectingright='V2' condoperator='EQ' rangeoperator='out value range' range='V0'/>
      <solverel:RUnknownRuleType affected='../detail'/>
    </xs:appinfo></xs:annotation></xs:element>
    <xs:element name='maximum' type='paramInt_s32'><xs:annotation><xs:appinfo>
      <solverel:translationid value='maximum'/>
      <solverel:default value='50'/>
      <solverel:RCmpRuleType left='../minimum' right='.' operator='let'/>
      <solverel:RAndRuleType>
        <solverel:RHideRuleType_2 affected='../note' affecting='.' affectingrange='V0:V9' rangeoperator='out value range'/>
        <solverel:RHideRuleType_2 affected='../note' affecting='../mode' affectingrange='V0' rangeoperator='in value range'/>
      </solverel:RAndRuleType>
      <solverel:RAndRuleType>
        <solverel:RHideRuleType_2 affected='../extra' affecting='.' affectingrange='V1' rangeoperator='in value range'/>
        <solverel:RCondRangeRuleType affected='../extra' affectingleft='.' affectingright='V1' condoperator='EQ' rangeoperator='in value range' range='V0:V1'/>
      </solverel:RAndRuleType>
    </xs:appinfo></xs:annotation></xs:element>
    <xs:element name='minimum' type='paramInt_s32'><xs:annotation><xs:appinfo><solverel:translationid value='minimum'/><solverel:default value='5'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='detail' type='paramString'><xs:annotation><xs:appinfo><solverel:translationid value='detail'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='note' type='paramString'><xs:annotation><xs:appinfo><solverel:translationid value='note'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='extra' type='paramString'><xs:annotation><xs:appinfo><solverel:translationid value='extra'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='speed' type='paramInt_s32'><xs:annotation><xs:appinfo><solverel:translationid value='speed'/><solverel:default value='100'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='target' type='paramInt_s32'><xs:annotation><xs:appinfo><solverel:translationid value='target'/><solverel:default value='0'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='level' type='paramEnumLevel'><xs:annotation><xs:appinfo><solverel:translationid value='level'/><solverel:default value='0'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='channel' type='paramInt_s32'><xs:annotation><xs:appinfo>
      <solverel:translationid value='channel'/>
      <solverel:default value='0'/>
      <solverel:ROrRuleType>
        <solverel:RAndRuleType><solverel:RHideRuleType_2 affected='../label' affecting='.' affectingrange='V1' rangeoperator='in value range'/></solverel:RAndRuleType>
        <solverel:RAndRuleType><solverel:RHideRuleType_2 affected='../label' affecting='.' affectingrange='V2' rangeoperator='in value range'/></solverel:RAndRuleType>
      </solverel:ROrRuleType>
    </xs:appinfo></xs:annotation></xs:element>
    <xs:element name='label' type='paramString'><xs:annotation><xs:appinfo><solverel:translationid value='label'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='zoom' type='paramInt_s32'><xs:annotation><xs:appinfo>
      <solverel:translationid value='zoom'/>
      <solverel:default value='0'/>
      <solverel:ROrRuleType>
        <solverel:RCondRangeRuleType affected='../focus' affectingleft='.' affectingright='V1' condoperator='EQ' rangeoperator='in value range' range='V10:V20'/>
        <solverel:RAndRuleType><solverel:RCondRangeRuleType affected='../focus' affectingleft='.' affectingright='V2' condoperator='EQ' rangeoperator='in value range' range='V30:V40'/></solverel:RAndRuleType>
      </solverel:ROrRuleType>
    </xs:appinfo></xs:annotation></xs:element>
    <xs:element name='focus' type='paramInt_s32'><xs:annotation><xs:appinfo><solverel:translationid value='focus'/><solverel:default value='100'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='codelength' type='paramInt_s32'><xs:annotation><xs:appinfo>
      <solverel:translationid value='codelength'/>
      <solverel:default value='6'/>
      <solverel:RCmpRuleType left='../code' right='.' operator='eq'/>
    </xs:appinfo></xs:annotation></xs:element>
    <xs:element name='code' type='paramString'><xs:annotation><xs:appinfo><solverel:translationid value='code'/><solverel:default value='ABCDEF'/></xs:appinfo></xs:annotation></xs:element>
    <xs:element name='alias' type='paramString'><xs:annotation><xs:appinfo>
      <solverel:translationid value='alias'/>
      <solverel:default value='a'/>
      <solverel:RCmpRuleType left='../nickname' right='.' operator='neq'/>
    </xs:appinfo></xs:annotation></xs:element>
    <xs:element name='nickname' type='paramString'><xs:annotation><xs:appinfo><solverel:translationid value='nickname'/><solverel:default value='b'/></xs:appinfo></xs:annotation></xs:element>
  </xs:sequence></xs:complexType>
  <xs:complexType name='paramInt_s32'><xs:sequence><xs:element name='value' type='xs:int'/></xs:sequence></xs:complexType>
  <xs:complexType name='paramString'><xs:sequence><xs:element name='value' type='xs:string' minOccurs='0'/></xs:sequence></xs:complexType>
  <xs:simpleType name='enumMode'><xs:restriction base='xs:int'><xs:enumeration value='0'/><xs:enumeration value='1'/><xs:enumeration value='2'/></xs:restriction></xs:simpleType>
  <xs:complexType name='paramEnumMode'><xs:sequence><xs:element name='value' type='enumMode'/></xs:sequence></xs:complexType>
  <xs:simpleType name='enumLevel'><xs:restriction base='xs:int'><xs:enumeration value='0'/><xs:enumeration value='1'/><xs:enumeration value='2'/></xs:restriction></xs:simpleType>
  <xs:complexType name='paramEnumLevel'><xs:sequence><xs:element name='value' type='enumLevel'/></xs:sequence></xs:complexType>
</xs:schema>";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own freshly subscribed
        /// job and edits never leak between tests.
        /// </summary>
        private readonly Job _job;

        public CrossConditionRuleTests()
        {
            // The schema text is turned into UTF-8 bytes and read like an embedded resource, so
            // the manager parses the rule annotations exactly as it would a device schema.
            var schema = XmlUtilities.GetSchemaFromStream(new MemoryStream(Encoding.UTF8.GetBytes(Schema)));
            _job = (Job)DomainFixture.Manager(schema).GetJobInstance();

            // Uses the same temporary folder that DomainFixture uses for its diagnostics log.
            var users = new UserManager(Path.Combine(Path.GetTempPath(), "ivs-domain-tests"), DomainFixture.Diagnostics);
            IRulesExecutionInfo info;
            // Without this subscription, value changes would not run any rule; the initial-state
            // assertions in the tests show that rules are already applied to the defaults at this
            // point.
            Assert.True(new global::UIController.GeneralRulesManagerFactory(DomainFixture.Diagnostics, users)
                .CreateNewGeneralRulesManager(null, null).SubscribeRootDomainObject(_job, out info));
        }

        private IParam<int> Int(string name)
        {
            // Used for both s32 and enumeration parameters (mode, level); the hard cast would
            // throw for a string parameter.
            return (IParam<int>)_job[name];
        }

        private IParam Param(string name)
        {
            // The untyped view exposes VisibilityState, MinValue, MaxValue and ItemsSource, which
            // the typed view is not used for here.
            return (IParam)_job[name];
        }

        [Fact]
        public void HideAndEnableRules_SwitchTheirTargets_WhenTheOwnerChanges()
        {
            Assert.Equal(VisibilityState.Enabled, Param("detail").VisibilityState);
            // Mode's default 0 lies outside the enable range V1:V2, so speed starts disabled.
            Assert.Equal(VisibilityState.Disabled, Param("speed").VisibilityState);

            Int("mode").Value = 1;

            // Mode 1 falls in the hide range V1 for detail and in V1:V2 for speed, so detail hides
            // and speed is enabled.
            Assert.Equal(VisibilityState.Not_visible, Param("detail").VisibilityState);
            Assert.Equal(VisibilityState.Enabled, Param("speed").VisibilityState);

            // Going back to 0 must undo both effects, not only stop applying them.
            Int("mode").Value = 0;

            Assert.Equal(VisibilityState.Enabled, Param("detail").VisibilityState);
            Assert.Equal(VisibilityState.Disabled, Param("speed").VisibilityState);
        }

        [Fact]
        public void RangeRule_ClampsAnIntegerIntoItsRange_AndRefusesExcludedEnumerationValues()
        {
            // The level default 0 is still allowed while mode is 0, because the out-of-range rule
            // only fires when mode equals 2.
            Assert.Equal(0, Int("level").Value);

            // Mode 2 makes both RCondRangeRuleType conditions (mode EQ V2) true at once.
            Int("mode").Value = 2;

            Assert.Equal(10, Param("speed").MinValue);
            Assert.Equal(20, Param("speed").MaxValue);
            // The speed default of 100 lies above the new maximum of 20, so it is clamped down to
            // 20.
            Assert.Equal(20, Int("speed").Value);
            // The level range rule uses 'out value range' with V0, so value 0 leaves the
            // enumeration's items.
            Assert.False(Param("level").ItemsSource.ContainsKey(0));
            // The current value 0 was just removed, and level moves to 1.
            Assert.Equal(1, Int("level").Value);

            Int("mode").Value = 0;

            // Once the condition fails, the removed enumeration item is offered again.
            Assert.True(Param("level").ItemsSource.ContainsKey(0));
        }

        [Fact]
        public void ChooseRule_SetsTheValueOfTheConditionThatHolds()
        {
            // With mode at 0 the condition mode EQ V2 fails, so the choose rule sets sourceright,
            // which is 3, over target's default 0.
            Assert.Equal(3, Int("target").Value);

            Int("mode").Value = 2;
            // Mode 2 makes the condition hold, so target takes sourceleft, which is 7.
            Assert.Equal(7, Int("target").Value);

            Int("mode").Value = 1;
            Assert.Equal(3, Int("target").Value);
        }

        [Fact]
        public void CompareRule_KeepsTheLeftValueAtMostTheRightOne()
        {
            // The rule on maximum (left minimum, right this, operator let) keeps minimum at or
            // below maximum; here 3 is below minimum's 5, so minimum drops to 3.
            Int("maximum").Value = 3;
            Assert.Equal(3, Int("minimum").Value);

            Int("maximum").Value = 40;
            // Raising maximum does not restore minimum's earlier 5; the rule only pulls minimum
            // down.
            Assert.Equal(3, Int("minimum").Value);
        }

        [Fact]
        public void CompareRule_CutsAStringToTheLengthItMustEqual()
        {
            // The eq rule compares code's length with codelength: a length of 4 keeps the first
            // four characters of ABCDEF.
            Int("codelength").Value = 4;

            Assert.Equal("ABCD", ((IParam<string>)_job["code"]).Value);
        }

        [Fact]
        public void CompareRule_PadsAnEmptyStringWithSpacesToTheLengthItMustEqual()
        {
            ((IParam<string>)_job["code"]).Value = "";
            // An empty code set to length 3 is padded with three spaces rather than left short.
            Int("codelength").Value = 3;

            Assert.Equal("   ", ((IParam<string>)_job["code"]).Value);
        }

        [Fact]
        public void CompareRule_LeavesTwoEmptyStringsThatMustDifferAsTheyAre()
        {
            ((IParam<string>)_job["nickname"]).Value = "";
            ((IParam<string>)_job["alias"]).Value = "";

            // Both strings are empty, so they are equal; the neq rule still leaves nickname
            // unchanged instead of inventing a different value.
            Assert.Equal("", ((IParam<string>)_job["nickname"]).Value);
        }

        [Fact]
        public void AndRule_HidesOnlyWhenAllItsConditionsHold()
        {
            // 12 is outside V0:V9 and mode is still 0, which lies in V0, so both conditions of the
            // first AND group hold and note hides.
            Int("maximum").Value = 12;
            Assert.Equal(VisibilityState.Not_visible, Param("note").VisibilityState);

            Int("mode").Value = 1;
            // Mode 1 breaks the second condition, so 11, though out of range, no longer hides
            // note.
            Int("maximum").Value = 11;
            Assert.Equal(VisibilityState.Enabled, Param("note").VisibilityState);
        }

        [Fact]
        public void OrRuleOfAndGroupsOnly_HidesItsTargetWhileOneGroupHolds()
        {
            // Channel 2 matches the second AND group only; one group holding is enough to hide
            // label.
            Int("channel").Value = 2;
            Assert.Equal(VisibilityState.Not_visible, Param("label").VisibilityState);

            // Channel 0 matches neither group, so label is shown again.
            Int("channel").Value = 0;
            Assert.Equal(VisibilityState.Enabled, Param("label").VisibilityState);
        }

        [Fact]
        public void OrRule_AppliesTheRangeOfTheAndGroupThatHolds()
        {
            // Zoom 2 fails the bare condition (EQ V1) but satisfies the AND group's (EQ V2), so
            // focus takes V30:V40.
            Int("zoom").Value = 2;

            Assert.Equal(30, Param("focus").MinValue);
            Assert.Equal(40, Param("focus").MaxValue);
        }

        [Fact]
        public void Parser_SkipsAnUnknownRule_AndAGroupMixingRuleKindsIsRefused()
        {
            var modeRules = ((IRuleSetContainer)Param("mode")).RuleSet.RulesList;
            // The schema lists six rules on mode; the RUnknownRuleType is not kept, leaving five.
            Assert.Equal(5, modeRules.Count);

            // The last rule on maximum is the AND group that mixes a hide rule with a range rule.
            var mixedGroup = ((IRuleSetContainer)Param("maximum")).RuleSet.RulesList.Last();
            // Only asking that group whether it affects visibility alone throws; parsing it did
            // not.
            Assert.Throws<NotImplementedException>(() => mixedGroup.AffectsVisibilityOnly);
        }
    }
}
