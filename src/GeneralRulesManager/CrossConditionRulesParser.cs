using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Enums;
using BaseInterfaces.CrossConditionRules;
using DomainObjects.CrossConditionRules;
using DomainObjects.CrossConditionRules.CcrInterfaces;
using DomainObjectsInterfaces.CcrInterfaces;
using DomainObjectsInterfaces.Interfaces.CcrInterfaces;
using GeneralRulesManager.CrossConditionRules;

namespace GeneralRulesManager
{
    /// <summary>
    /// Responsible for parsing Iso catalog redaa and create all rules.
    /// </summary>
    public static class CrossConditionRulesParser
    {
        /// <summary>
        /// Attribute text that marks an absent value, which the parsers map to null.
        /// </summary>
        private const string NULL_STRING = "NULL";
        private const string AND_RULE_NAME = "solverel:RAndRuleType";
        private const string RANGE_RULE_NAME = "solverel:RCondRangeRuleType";
        private const string COMPARE_RULE_NAME = "solverel:RCmpRuleType";
        private const string HIDE_RULE_NAME = "solverel:RHideRuleType_2";
        private const string ENABLE_RULE_NAME = "solverel:REnableRuleType";
        private const string SET_TO_CHOOSE_RULE_NAME = "solverel:RSetChooseRuleType";
        private const string OR_RULE_NAME = "solverel:ROrRuleType";
        private const string FOREACH_RULE_NAME = "solverel:foreach";
        /// <summary>
        /// Prefix letters stripped from range bounds before they are parsed as integers.
        /// </summary>
        private const char ENTRY_SYMBOL = 'E';
        private const char VALUE_SYMBOL = 'V';
        /// <summary>
        /// Separator between the lower and upper bound of a subrange, as in "V1:V3".
        /// </summary>
        private const char DASH_SYMBOL = ':';
        private const string WHITESPACE_STRING = " ";

        // attribute names
        private const string AFFECTED_ATTRIBUTE_NAME = "affected";
        private const string AFFECTED_ATTRIBUTE_POINTER_NAME = "affectedPointer";
        private const string AFFECTING_ATTRIBUTE_NAME = "affecting";
        private const string AFFECTING_ATTRIBUTE_POINTER_NAME = "affectingPointer";
        private const string AFFECTING_RANGE_ATTRIBUTE_NAME = "affectingrange";
        private const string RANGE_ATTRIBUTE_NAME = "range";
        private const string OPERATOR_ATTRIBUTE_NAME = "operator";
        private const string TRANSLATION_ID_ATTRIBUTE_NAME = "translationid";
        private const string SELECTOR_ATTRIBUTE_NAME = "selector";

        // cmp rule attribute names
        private const string LEFT_ATTRIBUTE_NAME = "left";
        private const string RIGHT_ATTRIBUTE_NAME = "right";
        private const string LEFT_ATTRIBUTE_POINTER_NAME = "leftPointer";
        private const string RIGHT_ATTRIBUTE_POINTER_NAME = "rightPointer";

        // range rule attribute
        private const string AFFECTING_LEFT_ATTRIBUTE_NAME = "affectingleft";
        private const string AFFECTING_RIGHT_ATTRIBUTE_NAME = "affectingright";
        private const string AFFECTING_LEFT_POINTER_ATTRIBUTE_NAME = "affectingleftPointer";
        private const string AFFECTING_RIGHT_POINTER_ATTRIBUTE_NAME = "affectingrightPointer";

        // choose rule attribute
        private const string SOURCE_LEFT_ATTRIBUTE_NAME = "sourceleft";
        private const string SOURCE_RIGHT_ATTRIBUTE_NAME = "sourceright";
        private const string SOURCE_LEFT_POINTER_ATTRIBUTE_NAME = "sourceleftPointer";
        private const string SOURCE_RIGHT_POINTER_ATTRIBUTE_NAME = "sourcerightPointer";

        // range and choose rule attribute
        private const string CONDITION_OPERATOR_ATTRIBUTE_NAME = "condoperator";
        private const string RANGE_OPERATOR_ATTRIBUTE_NAME = "rangeoperator";

        /// <summary>
        /// <para>Add all parsed rules to the rule list.</para>
        /// </summary>
        /// <param name="eDefault">
        /// <para>xmlSchemaAppInfo.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned.</para>
        /// </param>
        public static void ParseRules(XmlSchemaAppInfo eDefault, IParam ownerParam)
        {
            // The owner must implement IRuleSetContainer, or this cast throws an exception. The
            // rule set is looked up even when there is no markup to parse.
            IRulesSet ruleSet = ((IRuleSetContainer)ownerParam).RuleSet as IRulesSet;
            if (eDefault != null && eDefault.Markup != null)
            {
                // Rules are appended in markup order. Nodes that are not recognised rule elements
                // produce null and are skipped.
                foreach (XmlNode node in eDefault.Markup)
                {
                    ICrossConditionRule rule = ParseRule(node, ownerParam);
                    if (rule != null)
                    {
                        ruleSet.RulesList.Add(rule);
                    }
                }
            }
        }

        /// <summary>
        /// <para>Parses XML rule and create adequate Ccr rule definition.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>ICrossConditionRule type.</para>
        /// </returns>
        private static ICrossConditionRule ParseRule(XmlNode valueNode, IParam ownerParam)
        {
            if (valueNode != null)
            {
                // Dispatch is by the qualified node name, including the "solverel:" prefix, so a
                // different prefix for the same namespace will not match any case.
                switch (valueNode.Name)
                {
                    case HIDE_RULE_NAME:
                        return ParseHideRule(valueNode, ownerParam);
                    case ENABLE_RULE_NAME:
                        return ParseEnableRule(valueNode, ownerParam);
                    case SET_TO_CHOOSE_RULE_NAME:
                        return ParseChooseRule(valueNode, ownerParam);
                    case RANGE_RULE_NAME:
                        return ParseRangeRule(valueNode, ownerParam);
                    case AND_RULE_NAME:
                        return ParseAndRule(valueNode, ownerParam);
                    case OR_RULE_NAME:
                        return ParseOrRule(valueNode, ownerParam);
                    case COMPARE_RULE_NAME:
                        return ParseCmpRule(valueNode, ownerParam);
                    case FOREACH_RULE_NAME:
                        return ParseForeachRule(valueNode, ownerParam);
                }
            }

            return null;
        }

        /// <summary>
        /// <para>Parses foreach rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IForeachRule type.</para>
        /// </returns>
        private static IForeachRule ParseForeachRule(XmlNode valueNode, IParam ownerParam)
        {
            ForeachRule rule = new ForeachRule(ownerParam);

            if (valueNode != null)
            {
                // Children go through the general ParseRule dispatch, so a foreach can hold any
                // rule type, including another foreach. Text and comment nodes match no case there
                // and come back null, so they are skipped.
                foreach (XmlNode node in valueNode.ChildNodes)
                {
                    ICrossConditionRule childRule = ParseRule(node, ownerParam);
                    if (childRule != null)
                    {
                        rule.RuleSet.RulesList.Add(childRule);
                    }
                }
                if (valueNode.Attributes != null)
                {
                    // Only the first attribute named "selector" is used. Without one, Selector
                    // keeps whatever value ForeachRule was constructed with.
                    XmlAttribute attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                       (XmlAttribute) => (XmlAttribute.Name == SELECTOR_ATTRIBUTE_NAME));
                    if (attribute != null)
                    {
                        rule.Selector = attribute.Value;
                    }
                }
            }

            return rule;
        }

        /// <summary>
        /// <para>Parses or rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IOrRule type.</para>
        /// </returns>
        private static IOrRule ParseOrRule(XmlNode valueNode, IParam ownerParam)
        {
            OrRule rule = new OrRule(ownerParam);

            if (valueNode != null)
            {
                foreach (object node in valueNode.ChildNodes)
                {
                    // Only element children are considered, and only the five names below are
                    // accepted. Compare, foreach and nested or children are ignored without any
                    // notice. An and group may sit inside an or group.
                    XmlElement childNode = node as XmlElement;
                    if (childNode != null)
                    {
                        if (childNode.Name == HIDE_RULE_NAME)
                        {
                            rule.HideRulesSet.Add((IHideRuleBase)ParseHideRule(childNode, ownerParam));
                        }
                        if (childNode.Name == ENABLE_RULE_NAME)
                        {
                            rule.EnableRulesSet.Add((IEnableRuleBase)ParseEnableRule(childNode, ownerParam));
                        }
                        if (childNode.Name == SET_TO_CHOOSE_RULE_NAME)
                        {
                            rule.ChooseRulesSet.Add((IChooseRuleBase)ParseChooseRule(childNode, ownerParam));
                        }
                        if (childNode.Name == RANGE_RULE_NAME)
                        {
                            rule.RangeRulesSet.Add((IRangeRuleBase)ParseRangeRule(childNode, ownerParam));
                        }
                        if (childNode.Name == AND_RULE_NAME)
                        {
                            rule.AndRulesSet.Add(ParseAndRule(childNode, ownerParam));
                        }
                    }
                }
            }

            return rule;
        }

        /// <summary>
        /// <para>Parses and rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IAndRule type.</para>
        /// </returns>
        private static IAndRule ParseAndRule(XmlNode valueNode, IParam ownerParam)
        {
            AndRule rule = new AndRule(ownerParam);

            if (valueNode != null)
            {
                foreach (object node in valueNode.ChildNodes)
                {
                    // Only hide, enable, choose and range children are kept. Nested and or or
                    // groups, compare rules and foreach rules inside an and group are ignored.
                    XmlElement childNode = node as XmlElement;
                    if (childNode != null)
                    {
                        if (childNode.Name == HIDE_RULE_NAME)
                        {
                            rule.HideRulesSet.Add((IHideRuleBase)ParseHideRule(childNode, ownerParam));
                        }
                        if (childNode.Name == ENABLE_RULE_NAME)
                        {
                            rule.EnableRulesSet.Add((IEnableRuleBase)ParseEnableRule(childNode, ownerParam));
                        }
                        if (childNode.Name == SET_TO_CHOOSE_RULE_NAME)
                        {
                            rule.ChooseRulesSet.Add((IChooseRuleBase)ParseChooseRule(childNode, ownerParam));
                        }
                        if (childNode.Name == RANGE_RULE_NAME)
                        {
                            rule.RangeRulesSet.Add((IRangeRuleBase)ParseRangeRule(childNode, ownerParam));
                        }
                    }
                }
            }

            return rule;
        }

        /// <summary>
        /// <para>Parses enable rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IEnableRule type.</para>
        /// </returns>
        private static IEnableRule ParseEnableRule(XmlNode valueNode, IParam ownerParam = null)
        {
            EnableRule rule = new EnableRule(ownerParam);
            // Enable rules share the visibility attribute set with hide rules, so both read the
            // same attribute names.
            ParseVisibilityRuleAttributes(rule, valueNode);

            return rule;
        }

        /// <summary>
        /// <para>Parses hide rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IHideRule type.</para>
        /// </returns>
        private static IHideRule ParseHideRule(XmlNode valueNode, IParam ownerParam)
        {
            HideRule rule = new HideRule(ownerParam);
            ParseVisibilityRuleAttributes(rule, valueNode);

            return rule;
        }

        /// <summary>
        /// <para>Parses attributes of Visibility rules.</para>
        /// </summary>
        /// <param name="rule">
        /// <para>Visibility rule which is going to be filled with corresponding information.</para>
        /// </param>
        /// <param name="valueNode">
        /// <para>Xmlcontent of the represented by the rule.</para>
        /// </param>
        private static void ParseVisibilityRuleAttributes(IVisibilityRule rule, XmlNode valueNode)
        {
            if (valueNode != null && valueNode.Attributes != null)
            {
                // affected param label
                XmlAttribute attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTED_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // The affected label is copied without the "NULL" mapping that the other
                    // attributes get.
                    rule.Affected = attribute.Value;
                }

                // affecting param label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // The literal "NULL" is the catalog's marker for no value and is mapped to
                    // null. The comparison is case-sensitive, so "null" is kept as text. Affected,
                    // above, is copied as is, without this mapping.
                    rule.Affecting = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affected xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTED_ATTRIBUTE_POINTER_NAME));
                if (attribute != null)
                {
                    rule.AffectedPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_ATTRIBUTE_POINTER_NAME));
                if (attribute != null)
                {
                    rule.AffectingPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting range
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_RANGE_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // Affecting range text such as "V1:V3;V7" is expanded into a flat list of
                    // integers, here [1, 2, 3, 7].
                    rule.AffectingRange = ParseAffectingRange(attribute.Value);
                }

                // operator
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                   (attr) => (attr.Name == RANGE_OPERATOR_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    (rule as IRangeOperatorRule).Operator = ConvertStringToEnum<RangeOperators>(attribute.Value);
                }

                // translation id
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                   (attr) => (attr.Name == TRANSLATION_ID_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.TranslationId = attribute.Value == NULL_STRING ? null : attribute.Value;
                }
            }
        }

        /// <summary>
        /// <para>Parses compare rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>ICompareRule type.</para>
        /// </returns>
        private static ICompareRule ParseCmpRule(XmlNode valueNode, IParam ownerParam)
        {
            CompareRule rule = new CompareRule(ownerParam);

            // This check runs before any attribute is read, so a skipped compare rule costs no
            // parsing. Returning null makes the callers in ParseRule and ParseForeachRule leave it
            // out instead of adding an empty rule.
            if (IsHardcodedRule(rule, ownerParam))
            {
                return null;
            }

            if (valueNode != null && valueNode.Attributes != null)
            {
                // affected label
                XmlAttribute attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                   (attr) => (attr.Name == LEFT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.Affected = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affected xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == LEFT_ATTRIBUTE_POINTER_NAME));
                if (attribute != null)
                {
                    rule.AffectedPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // right operand label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == RIGHT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.Right = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // right xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == RIGHT_ATTRIBUTE_POINTER_NAME));
                if (attribute != null)
                {
                    rule.RightPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // operator
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == OPERATOR_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // Text that does not match any member becomes the zero-valued condition
                    // operator rather than an error.
                    rule.Operator = ConvertStringToEnum<ConditionOperators>(attribute.Value);
                }

                // translation id
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == TRANSLATION_ID_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.TranslationId = attribute.Value == NULL_STRING ? null : attribute.Value;
                }
            }

            return rule;
        }

        /// <summary>
        /// <para>Parses range rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IRangeRule type.</para>
        /// </returns>
        private static IRangeRule ParseRangeRule(XmlNode valueNode, IParam ownerParam)
        {
            RangeRule rule = new RangeRule(ownerParam);

            if (valueNode.Attributes != null && valueNode.Attributes != null)
            {
                // affected label
                XmlAttribute attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTED_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.Affected = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affected xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTED_ATTRIBUTE_POINTER_NAME));
                if (attribute != null)
                {
                    rule.AffectedPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting left label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_LEFT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.AffectingLeft = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting left xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_LEFT_POINTER_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.AffectingLeftPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting right xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_RIGHT_POINTER_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.AffectingRightPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting right label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_RIGHT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // The right pointer must already be read when this runs, which is why its
                    // attribute is handled above. With a pointer, the right label is kept as an
                    // XPath string and "NULL" becomes null. Without one, it is expanded into an
                    // integer list, for example "V2:V4" gives [2, 3, 4].
                    if (rule.AffectingRightPointer != null)
                    {
                        rule.AffectingRightXPath = attribute.Value == NULL_STRING ? null : attribute.Value;
                    }
                    else
                    {
                        rule.AffectingRight = ParseAffectingRange(attribute.Value);
                    }
                }

                // range operator
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == RANGE_OPERATOR_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // The range operator is independent of the comparison operator below, and
                    // either may be absent.
                    rule.RangeOperator = ConvertStringToEnum<RangeOperators>(attribute.Value);
                }

                // comparison operator
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == CONDITION_OPERATOR_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // Text that does not match any member becomes the zero-valued condition
                    // operator rather than an error.
                    rule.CondOperator = ConvertStringToEnum<ConditionOperators>(attribute.Value);
                }

                // value ranges
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == RANGE_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // The value ranges are stored as bound strings, unlike the affecting ranges,
                    // which are expanded into integer lists.
                    RetrieveRanges(rule, attribute.Value);
                }

                // translation id
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == TRANSLATION_ID_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.TranslationId = attribute.Value == NULL_STRING ? null : attribute.Value;
                }
            }

            return rule;
        }

        /// <summary>
        /// <para>Parses choose rule.</para>
        /// </summary>
        /// <param name="valueNode">
        /// <para>XML definition of the rule.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object to which will be the parsed rule assigned to.</para>
        /// </param>
        /// <returns>
        /// <para>IChooseRule type.</para>
        /// </returns>
        private static IChooseRule ParseChooseRule(XmlNode valueNode, IParam ownerParam)
        {
            ChooseRule rule = new ChooseRule(ownerParam);

            if (valueNode != null && valueNode.Attributes != null)
            {
                // affected label
                XmlAttribute attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTED_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.Affected = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affected xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTED_ATTRIBUTE_POINTER_NAME));
                if (attribute != null)
                {
                    rule.AffectedPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting left label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_LEFT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.AffectingLeft = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting left xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_LEFT_POINTER_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.AffectingLeftPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting right label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_RIGHT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    // Unlike the range rule, the choose rule keeps the right label as text and
                    // never expands it into an integer list.
                    rule.AffectingRight = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // affecting right xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == AFFECTING_RIGHT_POINTER_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.AffectingRightPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // source param left label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == SOURCE_LEFT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.SourceLeft = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // source param left xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == SOURCE_LEFT_POINTER_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.SourceLeftPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // source param right label
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == SOURCE_RIGHT_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.SourceRight = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // source param right xpath
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == SOURCE_RIGHT_POINTER_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.SourceRightPointer = attribute.Value == NULL_STRING ? null : attribute.Value;
                }

                // operator
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == OPERATOR_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.Operator = ConvertStringToEnum<ConditionOperators>(attribute.Value);
                }

                // translation id
                attribute = valueNode.Attributes.Cast<XmlAttribute>().ToList().FirstOrDefault(
                    (attr) => (attr.Name == TRANSLATION_ID_ATTRIBUTE_NAME));
                if (attribute != null)
                {
                    rule.TranslationId = attribute.Value == NULL_STRING ? null : attribute.Value;
                }
            }

            return rule;
        }

        /// <summary>
        /// <para>Retrievs seperated ranges from XML attribute and fills the list.</para>
        /// </summary>
        /// <param name="rule">
        /// <para>Rule, whose Valueranges list get filled.</para>
        /// </param>
        /// <param name="rangeString">
        /// <para>Range string to be retrieved.</para>
        /// </param>
        private static void RetrieveRanges(RangeRule rule, string rangeString)
        {
            // Uses the same separators as ParseAffectingRange. Each entry is split on ':' and
            // passed as raw strings to ValueRange, with no integer expansion here.
            string[] ranges = rangeString.Split(new[] { ',', '\\', ';' }, StringSplitOptions.RemoveEmptyEntries);

            // Each "range" attribute replaces the list, so ValueRanges holds only the entries of
            // this one attribute.
            rule.ValueRanges = new List<IValueRange>();
            foreach (string single in ranges)
            {
                string[] subrange = single.Split(DASH_SYMBOL);
                var subRange = new ValueRange(subrange);
                rule.ValueRanges.Add(subRange);
            }
        }

        /// <summary>
        /// <para>Converts string to enum</para>
        /// </summary>
        /// <param name="enumString">
        /// <para>String to be converted.</para>
        /// </param>
        /// <typeparam name="T">
        /// <para>The enum type.</para>
        /// </typeparam>
        /// <returns>
        /// <para>enum type</para>
        /// </returns>
        private static T ConvertStringToEnum<T>(string enumString)
        {
            try
            {
                // Spaces become underscores and "GEQ" is renamed to "GET" before parsing, so
                // catalog text matches the enum member names. Parsing ignores case. For example,
                // "geq" becomes "GET", and "not equal" becomes "not_equal". Any parse failure,
                // including a null string, yields default(T), which is the enum member with value
                // zero.
                return (T)Enum.Parse(typeof(T), enumString.Replace(WHITESPACE_STRING[0], '_').Replace("GEQ", "GET"), true);
            }
            catch (Exception)
            {
                return default(T);
            }            
        }

        /// <summary>
        /// <para>Parses affecting range string into the list, which determines range.</para>
        /// </summary>
        /// <param name="value">
        ///<para>String value to be parsed.</para>
        /// </param>
        /// <returns>
        /// <para>List who specify the range.</para>
        /// </returns>
        private static List<int> ParseAffectingRange(string value)
        {
            List<int> affectingRange = new List<int>();
            // Commas, backslashes and semicolons all separate entries, and empty entries are
            // dropped. The results are concatenated in input order without removing duplicates, so
            // "V1:V3,V2" gives [1, 2, 3, 2].
            string[] ranges = value.Split(new[] { ',', '\\', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Each entry is expanded on its own by GetSingleSubrange, and the pieces are then
            // joined into one flat list.
            foreach (IEnumerable<int> range in ranges.Select(GetSingleSubrange))
            {
                affectingRange.AddRange(range);
            }

            return affectingRange;
        }

        /// <summary>
        /// <para>Creates list by the subrange definitoion as Vx:Vy.</para>
        /// </summary>
        /// <param name="val">
        /// <para>Sub range string definition.</para>
        /// </param>
        /// <returns>
        /// <para>List wich specifies range.</para>
        /// </returns>
        private static IEnumerable<int> GetSingleSubrange(string val)
        {
            List<int> range = new List<int>();
            // A value without ':' is a single index. For example, "V5" gives [5].
            if (val.Contains(DASH_SYMBOL))
            {
                string[] subrange = val.Split(DASH_SYMBOL);
                // Only the first two parts of the split are used, so "V1:V3:V9" covers 1 through
                // 3. Both bounds are inclusive, so "V1:V3" gives [1, 2, 3]. If the start is
                // greater than the end, the range is empty.
                for (int i = ExtractInt(subrange[0]); i <= ExtractInt(subrange[1]); i++)
                {
                    range.Add(i);
                }
            }
            else
            {
                range.Add(ExtractInt(val));
            }

            return range;
        }

        /// <summary>
        /// <para>Returns integer value represented by the string.</para>
        /// </summary>
        /// <param name="inputString">
        /// <para>Value to be parsed.</para>
        /// </param>
        /// <returns>
        /// <para>Integer value or minus one in case of wrong input.</para>
        /// </returns>
        public static int ExtractInt(string inputString)
        {
            int entryValue;
            // Every space, 'V' and 'E' anywhere in the text is removed before parsing. For
            // example, " E12" and "V 12" both give 12.
            string str = inputString.Replace(WHITESPACE_STRING, string.Empty)
               .Replace(VALUE_SYMBOL.ToString(CultureInfo.InvariantCulture), string.Empty)
               .Replace(ENTRY_SYMBOL.ToString(), string.Empty);
            if (Int32.TryParse(str, out entryValue))
            {
                return entryValue;
            }

            // Any text that is not an integer after stripping, including an empty string, yields
            // -1 rather than throwing an exception.
            return -1;
        }

        /// <summary>
        /// <para>Determines whenever the ICrossConditionRule is in the hardcoded list.</para>
        /// </summary>
        /// <param name="rule">
        /// <para>Rule to be checked.</para>
        /// </param>
        /// <param name="ownerParam">
        /// <para>Owner param object from which the rule has been parsed.</para>
        /// </param>
        /// <returns>
        /// <para>Boolean value of fact wheter the rule is hardcoded or not.</para>
        /// </returns>
        static bool IsHardcodedRule(ICrossConditionRule rule, IParam ownerParam)
        {
            if (rule is ICompareRule && ownerParam.TranslationId.Contains("fillingpattern"))
            {
                return true;
            }

            return false;
        }
    }
}
