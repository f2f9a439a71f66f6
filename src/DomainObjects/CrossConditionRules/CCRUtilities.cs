/*
 * Looks up XML elements for cross-condition rules and checks that a rule set consistently targets
 * one affected XPath with one rule kind and one visibility flag. RetrieveItem either evaluates a
 * path directly or first follows parameter-id references from a pointer XPath. The public
 * consistency check combines two checks: one over AND groups, and one over the top-level hide,
 * enable, range and choose lists. The AND-group check runs the list-based check once per group.
 * Any mix of rule kinds, XPaths or visibility flags is rejected by throwing
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using DomainObjectsInterfaces;
using System.Collections.ObjectModel;
using System.Xml;
using System.Linq;
using DomainObjects.CrossConditionRules.CcrInterfaces;
using BaseInterfaces.CrossConditionRules;
using DomainObjectsInterfaces.CcrInterfaces;

namespace DomainObjects.CrossConditionRules
{
    internal static class CCRUtilities
    {
        /// <summary>
        /// Returns the elements reached by path. With no pointer, path is evaluated from
        /// startPoint. Otherwise each node selected by pointer is read as an attribute, and its
        /// value is used to find every element in the whole document whose paramId matches. Path is
        /// then evaluated from each of those elements. Results are appended in match order without
        /// removing duplicates.
        /// </summary>
        public static IEnumerable<XmlElement> RetrieveItem(string pointer, string path, XmlElement startPoint)
        {
            // A null pointer means no indirection, and every node that path selects must be an
            // element for the Cast to succeed.
            if (pointer == null)
            {
                var listing1 = startPoint.SelectNodes(path);
                return new ObservableCollection<XmlElement>(listing1.Cast<XmlElement>());
            }
            try
            {
                var returnVal = new ObservableCollection<XmlElement>();
                var refObjects = startPoint.SelectNodes(pointer);
                if (refObjects != null)
                {
                    foreach (var refObject in refObjects)
                    {
                        var dataReferenceItems = startPoint.SelectNodes(string.Format("//*[@paramId={0}]", (refObject as XmlAttribute).Value));

                        foreach (var item in dataReferenceItems)
                        {
                            if (item is XmlNode)
                            {
                                var data = (item as XmlNode).SelectNodes(path);
                                if (data != null)
                                {
                                    foreach (var t in data)
                                    {
                                        returnVal.Add((XmlElement)t);
                                    }
                                }
                            }
                        }
                    }
                }
                return returnVal;
            }
            catch (Exception)
            {
                // Any failure during the lookup, such as an invalid XPath or a pointer node that
                // is not an attribute, yields an empty collection instead of propagating.
                return new ObservableCollection<XmlElement>();
            }
        }

        /// <summary>
        /// Produces the single rule type, affected XPath and visibility flag for a full rule set.
        /// For example, two AND groups and a top-level list, all holding hide rules on "/a/b" with
        /// the flag true, yield typeof(IHideRule), "/a/b" and true. If the top-level list instead
        /// targets "/a/c", the call throws.
        /// </summary>
        internal static void CheckExtractRuleTypeAndXPath(List<IAndRule> AndRulesSet, List<IHideRuleBase> HideRulesSet, List<IEnableRuleBase> EnableRulesSet, List<IRangeRuleBase> RangeRulesSet, List<IChooseRuleBase> ChooseRulesSet, out Type ruleType, out string affectedXPath, out bool? affectsVisibilityOnly)
        {
            affectedXPath = null;
            ruleType = null;
            affectsVisibilityOnly = null;

            // With an empty AND list this leaves all three outputs null, and they are overwritten
            // further down.
            CheckExtractRuleTypeAndXPath(AndRulesSet, out ruleType, out affectedXPath, out affectsVisibilityOnly);

            string NoAndRulesXpath = null;
            Type NoAndRulesRuleType = null;
            bool? noAndRulesVisibilityOnly = null;
            // When AND groups exist and all top-level lists are empty, this is skipped so the
            // overload's all-empty rejection does not apply.
            if (!AndRulesSet.Any() || HideRulesSet.Any() || EnableRulesSet.Any() || RangeRulesSet.Any() || ChooseRulesSet.Any())
                CheckExtractRuleTypeAndXPath(HideRulesSet, EnableRulesSet, RangeRulesSet, ChooseRulesSet, out NoAndRulesRuleType, out NoAndRulesXpath, out noAndRulesVisibilityOnly);

            // The AND result and the top-level result must agree on all three values when both
            // exist. The string comparison is by value. ruleType is non-null here because every
            // AND group either sets a type or throws.
            if (AndRulesSet.Any())
            {
                if (HideRulesSet.Any() || EnableRulesSet.Any() || RangeRulesSet.Any() || ChooseRulesSet.Any())
                {
                    if (affectedXPath != NoAndRulesXpath)
                    {
                        throw new NotImplementedException();
                    }
                    else if (!ruleType.Equals(NoAndRulesRuleType))
                    {
                        throw new NotImplementedException();
                    }
                    else if (affectsVisibilityOnly != noAndRulesVisibilityOnly)
                    {
                        throw new NotImplementedException();
                    }
                }
            }

            // Without AND groups, the top-level result is the answer. If every list was empty, the
            // top-level check has already thrown.
            if (!AndRulesSet.Any())
            {
                affectedXPath = NoAndRulesXpath;
                ruleType = NoAndRulesRuleType;
                affectsVisibilityOnly = noAndRulesVisibilityOnly;
            }
        }

        /// <summary>
        /// Requires exactly one of the four lists to be non-empty, and all rules in it to share one
        /// Affected value and one AffectsVisibilityOnly value. It returns the matching rule
        /// interface type. All four lists empty is rejected. Null lists are not handled.
        /// </summary>
        internal static void CheckExtractRuleTypeAndXPath(List<IHideRuleBase> HideRulesSet, List<IEnableRuleBase> EnableRulesSet, List<IRangeRuleBase> RangeRulesSet, List<IChooseRuleBase> ChooseRulesSet, out Type ruleType, out string affectedXPath, out bool? affectsVisibilityOnly)
        {
            affectedXPath = null;
            ruleType = null;
            affectsVisibilityOnly = null;

            if (HideRulesSet.Any())
            {
                if (EnableRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (RangeRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (ChooseRulesSet.Any())
                {
                    throw new NotImplementedException();
                }

                // The foreach casts each element to IHideRule, so every entry in the list must
                // implement that interface or the loop throws InvalidCastException.
                ruleType = typeof(IHideRule);
                foreach (IHideRule item in HideRulesSet)
                {
                    // A null affectedXPath marks the first item, which seeds both values. Later
                    // items must match them exactly.
                    if (affectedXPath == null)
                    {
                        affectedXPath = item.Affected;
                        affectsVisibilityOnly = item.AffectsVisibilityOnly;
                    }
                    else
                    {
                        if (affectedXPath != item.Affected)
                        {
                            throw new NotImplementedException();
                        }
                        else if (affectsVisibilityOnly != item.AffectsVisibilityOnly)
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }
            else if (EnableRulesSet.Any())
            {
                if (HideRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (RangeRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (ChooseRulesSet.Any())
                {
                    throw new NotImplementedException();
                }

                // As in the hide branch, every entry must implement IEnableRule, and all entries
                // must share Affected and AffectsVisibilityOnly.
                ruleType = typeof(IEnableRule);
                foreach (IEnableRule item in EnableRulesSet)
                {
                    if (affectedXPath == null)
                    {
                        affectedXPath = item.Affected;
                        affectsVisibilityOnly = item.AffectsVisibilityOnly;
                    }
                    else
                    {
                        if (affectedXPath != item.Affected)
                        {
                            throw new NotImplementedException();
                        }
                        else if (affectsVisibilityOnly != item.AffectsVisibilityOnly)
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }
            else if (RangeRulesSet.Any())
            {
                if (HideRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (EnableRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (ChooseRulesSet.Any())
                {
                    throw new NotImplementedException();
                }

                // Every entry must implement IRangeRule, and all entries must share one target and
                // one visibility flag.
                ruleType = typeof(IRangeRule);
                foreach (IRangeRule item in RangeRulesSet)
                {
                    if (affectedXPath == null)
                    {
                        affectedXPath = item.Affected;
                        affectsVisibilityOnly = item.AffectsVisibilityOnly;
                    }
                    else
                    {
                        if (affectedXPath != item.Affected)
                        {
                            throw new NotImplementedException();
                        }
                        else if (affectsVisibilityOnly != item.AffectsVisibilityOnly)
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }
            else if (ChooseRulesSet.Any())
            {
                if (HideRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (EnableRulesSet.Any())
                {
                    throw new NotImplementedException();
                }
                else if (RangeRulesSet.Any())
                {
                    throw new NotImplementedException();
                }

                // Every entry must implement IChooseRule, with the same matching rule as the other
                // kinds.
                ruleType = typeof(IChooseRule);
                foreach (IChooseRule item in ChooseRulesSet)
                {
                    if (affectedXPath == null)
                    {
                        affectedXPath = item.Affected;
                        affectsVisibilityOnly = item.AffectsVisibilityOnly;
                    }
                    else
                    {
                        if (affectedXPath != item.Affected)
                        {
                            throw new NotImplementedException();
                        }
                        else if (affectsVisibilityOnly != item.AffectsVisibilityOnly)
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }
            else
            {
                // Reached only when all four lists are empty.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Folds the AND groups into one result. Each group is validated on its own, then compared
        /// with the first group. An empty AND list returns null for all three outputs.
        /// </summary>
        private static void CheckExtractRuleTypeAndXPath(List<IAndRule> AndRulesSet, out Type ruleType, out string affectedXPath, out bool? affectsVisibilityOnly)
        {
            string tempAffectedXPath = null;
            Type tempRuleType = null;
            bool? tempAffectsVisibilityOnly = null;

            foreach (var item in AndRulesSet)
            {
                string xpath;
                Type forErrorruleType;
                bool? forErroraffectsVisibilityOnly;
                // Each group must hold exactly one non-empty rule kind, or this call throws.
                CheckExtractRuleTypeAndXPath(item.HideRulesSet, item.EnableRulesSet, item.RangeRulesSet, item.ChooseRulesSet, out forErrorruleType, out xpath, out forErroraffectsVisibilityOnly);
                // All three temporaries being null identifies the first group, whose values become
                // the reference for the rest.
                if (tempRuleType == null && tempAffectedXPath == null && tempAffectsVisibilityOnly == null)
                {
                    tempRuleType = forErrorruleType;
                    tempAffectedXPath = xpath;
                    tempAffectsVisibilityOnly = forErroraffectsVisibilityOnly;
                }
                else
                {
                    if (tempAffectedXPath != xpath)
                    {
                        throw new NotImplementedException();
                    }
                    else if (!tempRuleType.Equals(forErrorruleType))
                    {
                        throw new NotImplementedException();
                    }
                    else if (tempAffectsVisibilityOnly != forErroraffectsVisibilityOnly)
                    {
                        throw new NotImplementedException();
                    }
                }
            }

            ruleType = tempRuleType;
            affectedXPath = tempAffectedXPath;
            affectsVisibilityOnly = tempAffectsVisibilityOnly;
        }
    }
}
