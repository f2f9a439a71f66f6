/*
 * Groups several kinds of cross-condition rules and applies the first one whose condition holds.
 * Direct rules act as separate alternatives, and each AND group acts as one alternative whose
 * rules must all hold. Execute picks a single rule kind by fixed priority (hide, enable, choose,
 * range), tries the direct rules one at a time and then the AND groups, and applies the first
 * match. When nothing matches, it still applies a fallback rule. GetAffectedParams lists target
 * elements without checking conditions, and two computed properties delegate to a CCRUtilities
 * helper; all of these read the rule lists created empty in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjectsInterfaces.CcrInterfaces;
using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjects.CrossConditionRules
{
    internal class OrRule : DomainObjectsInterfaces.Interfaces.CcrInterfaces.IOrRule, IComposedRule
    {
        private IList<IParam> _affectedParams;

        public OrRule(IParam ownerParam)
        {
            OwnerParam = ownerParam;
            HideRulesSet = new List<IHideRuleBase>();
            RangeRulesSet = new List<IRangeRuleBase>();
            ChooseRulesSet = new List<IChooseRuleBase>();
            EnableRulesSet = new List<IEnableRuleBase>();
            AndRulesSet = new List<IAndRule>();
        }

        public List<IHideRuleBase> HideRulesSet { get; set; }

        public List<IEnableRuleBase> EnableRulesSet { get; set; }

        public List<IRangeRuleBase> RangeRulesSet { get; set; }

        public List<IChooseRuleBase> ChooseRulesSet { get; set; }

        public List<IAndRule> AndRulesSet { get; set; }

        /// <summary>
        /// Never returns null: while the private list is unset, each call returns a new empty list,
        /// so items added to it are not kept.
        /// </summary>
        public IList<IParam> AffectedParams
        {
            get
            {
                if (_affectedParams == null)
                {
                    return new List<IParam>();
                }
                else
                {
                    return _affectedParams;
                }
            }
        }

        public IList<IParam> AffectingParams { get; private set; }

        public bool IsConditionValid { get; private set; }

        public IParam OwnerParam { get; internal set; }

        /// <summary>
        /// Recomputed on every read through CCRUtilities; if the helper leaves the output null, the
        /// cast to bool throws InvalidOperationException.
        /// </summary>
        public bool AffectsVisibilityOnly
        {
            get
            {
                string affectedXpath = null;
                bool? affectsVisibilityOnly = null;
                Type checkedType = null;
                CCRUtilities.CheckExtractRuleTypeAndXPath(AndRulesSet, HideRulesSet, EnableRulesSet, RangeRulesSet, ChooseRulesSet, out checkedType, out affectedXpath, out affectsVisibilityOnly);

                return (bool)affectsVisibilityOnly;
            }
        }

        /// <summary>
        /// Calls the same helper as AffectsVisibilityOnly and keeps only its XPath output.
        /// </summary>
        public string AffectedXPath
        {
            get
            {
                string affectedXpath = null;
                bool? affectsVisibilityOnly = null;
                Type checkedType = null;
                CCRUtilities.CheckExtractRuleTypeAndXPath(AndRulesSet, HideRulesSet, EnableRulesSet, RangeRulesSet, ChooseRulesSet, out checkedType, out affectedXpath, out affectsVisibilityOnly);

                return affectedXpath;
            }
        }

        /// <summary>
        /// Only the first non-empty set counts, checked in the order hide, enable, range, choose,
        /// then AND. This differs from Execute, which checks choose before range. Simple rules add
        /// the elements their own pointer and name select under node, and AND groups recurse. With
        /// every set empty, the result is an empty list.
        /// </summary>
        public IList<IParam> GetAffectedParams(XmlElement node)
        {
            List<object> allRulesToExecute = new List<object>();
            if (HideRulesSet.Any())
            {
                allRulesToExecute.AddRange(HideRulesSet.Cast<BaseRule>());
            }
            else if (EnableRulesSet.Any())
            {
                allRulesToExecute.AddRange(EnableRulesSet.Cast<BaseRule>());
            }
            else if (RangeRulesSet.Any())
            {
                allRulesToExecute.AddRange(RangeRulesSet.Cast<BaseRule>());
            }
            else if (ChooseRulesSet.Any())
            {
                allRulesToExecute.AddRange(ChooseRulesSet.Cast<BaseRule>());
            }
            else if (AndRulesSet.Any())
            {
                allRulesToExecute.AddRange(AndRulesSet.Cast<IComposedRule>());
            }
            else
            {
                return new List<IParam>();
            }

            List<IParam> retVal = new List<IParam>();
            foreach (var r in allRulesToExecute)
            {
                if (r is BaseRule)
                {
                    retVal.AddRange(CCRUtilities.RetrieveItem((r as BaseRule).AffectedPointer, (r as BaseRule).Affected, node).Cast<IParam>());
                }
                else if (r is IComposedRule)
                {
                    retVal.AddRange((r as IComposedRule).GetAffectedParams(node));
                }
            }

            return retVal;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void Execute(out IList<IParam> affectedParams)
        {
            // Runs as the installer-basic user, with OwnerParam as the start node.
            Execute(out affectedParams, UserClassTypesEnum.InstallerBasic);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            // Conditions are evaluated relative to this node, but the chosen hide or enable rule's
            // Execute is called without it and without currentUser.
            XmlElement affectingNode = startNode ?? (OwnerParam as XmlElement);
            affectedParams = new List<IParam>();
            if (HideRulesSet.Any() || AndRulesSet.Any(s => s.HideRulesSet.Any()))
            {
                IHideRuleBase currentRule = null;
                foreach (IHideRuleBase r in HideRulesSet)
                {
                    currentRule = r;
                    // Wrapping one rule in a list makes CheckOrHideRule test it alone, so the
                    // direct rules act as alternatives.
                    if (CheckOrHideRule(new List<IHideRuleBase>() { r }, affectingNode))
                    {
                        (r as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                        return;
                    }
                }

                IAndRule currentAndRule = null;
                foreach (IAndRule ar in AndRulesSet)
                {
                    // Set for every group, even one without hide rules, so it only signals that
                    // some group exists.
                    currentAndRule = ar;
                    // CheckOrHideRule requires all hide rules of the group to pass, and the
                    // group's first hide rule is the one executed.
                    if (ar.HideRulesSet.Any()
                        && CheckOrHideRule(ar.HideRulesSet, affectingNode))
                    {
                        (ar.HideRulesSet.First() as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                        return;
                    }
                }

                // When no condition held, the last direct hide rule runs if there is one;
                // otherwise the first hide rule of the last group that has hide rules runs.
                if (currentRule != null)
                {
                    (currentRule as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                    return;
                }
                else if (currentAndRule != null)
                {
                    (AndRulesSet.Last(s => s.HideRulesSet.Any()).HideRulesSet.First() as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                    return;
                }
            }
            else if (EnableRulesSet.Any()
                || AndRulesSet.Any(s => s.EnableRulesSet.Any()))
            {
                // Follows the hide branch: each direct enable rule alone, then groups whose enable
                // rules all pass, then the last direct rule or the first enable rule of the last
                // group that has enable rules.
                IEnableRuleBase currentRule = null;
                foreach (IEnableRuleBase r in EnableRulesSet)
                {
                    currentRule = r;
                    if (CheckOrHideRule(new List<IEnableRuleBase>() { r }, affectingNode))
                    {
                        (r as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                        return;
                    }
                }

                IAndRule currentAndRule = null;
                foreach (IAndRule ar in AndRulesSet)
                {
                    currentAndRule = ar;
                    if (ar.EnableRulesSet.Any()
                        && CheckOrHideRule(ar.EnableRulesSet, affectingNode))
                    {
                        (ar.EnableRulesSet.First() as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                        return;
                    }
                }

                if (currentRule != null)
                {
                    (currentRule as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                    return;
                }
                else if (currentAndRule != null)
                {
                    (AndRulesSet.Last(s => s.EnableRulesSet.Any()).EnableRulesSet.First() as BaseInterfaces.CrossConditionRules.ICrossConditionRule).Execute(out affectedParams);
                    return;
                }
            }
            else if (ChooseRulesSet.Any()
                || AndRulesSet.Any(s => s.ChooseRulesSet.Any()))
            {
                foreach (IChooseRuleBase cr in ChooseRulesSet)
                {
                    // The first passing direct choose rule is applied with true, and its
                    // AffectedParamsChanged list is copied into the result.
                    if (cr.CheckSetToChoose(affectingNode))
                    {
                        cr.ApplySetToChooseRule(affectingNode, true);
                        affectedParams = new List<IParam>((cr as GeneralRulesManager.CrossConditionRules.ChooseRule).AffectedParamsChanged);
                        return;
                    }
                }

                // Inside Aggregate, && short-circuits, so once one choose rule of a group fails,
                // the rest are not checked.
                foreach (IAndRule ar in AndRulesSet)
                {
                    // All rules of the group must hold; as in the hide and enable branches, a
                    // group with no choose rules is skipped.
                    if (ar.ChooseRulesSet.Any()
                        && ar.ChooseRulesSet.Aggregate(true, (current, chooseRule) => current && chooseRule.CheckSetToChoose(affectingNode)))
                    {
                        // Applies the first choose rule of the group that matched.
                        IChooseRuleBase crb = ar.ChooseRulesSet.First();
                        crb.ApplySetToChooseRule(affectingNode, true);
                        affectedParams = new List<IParam>((crb as GeneralRulesManager.CrossConditionRules.ChooseRule).AffectedParamsChanged);
                        return;
                    }
                }

                // When nothing matched, this branch takes the first direct choose rule, or else
                // the first choose rule of the first group that has any, and applies it with
                // false. This is unlike the hide and enable branches, which fall back to the last
                // rule.
                IChooseRuleBase chooseRule2 = ChooseRulesSet.Any() ? ChooseRulesSet.First() : AndRulesSet.First(s => s.ChooseRulesSet.Any()).ChooseRulesSet.First();
                chooseRule2.ApplySetToChooseRule(affectingNode, false);
                affectedParams = new List<IParam>((chooseRule2 as GeneralRulesManager.CrossConditionRules.ChooseRule).AffectedParamsChanged);
            }
            else if (RangeRulesSet.Any()
                || AndRulesSet.Any(s => s.RangeRulesSet.Any()))
            {
                foreach (IRangeRuleBase rr in RangeRulesSet)
                {
                    // Same pattern as the choose branch, using CheckRangeRule and ApplyRangeRule.
                    if (rr.CheckRangeRule(affectingNode))
                    {
                        rr.ApplyRangeRule(affectingNode, true);
                        affectedParams = new List<IParam>((rr as GeneralRulesManager.CrossConditionRules.RangeRule).AffectedParamsChanged);
                        return;
                    }
                }

                foreach (IAndRule ar in AndRulesSet)
                {
                    // A group with no range rules is skipped, as in the choose branch above.
                    if (ar.RangeRulesSet.Any()
                        && ar.RangeRulesSet.Aggregate(true, (current, rangeRule) => current && rangeRule.CheckRangeRule(affectingNode)))
                    {
                        // As with choose rules, the first range rule of the matching group is
                        // applied.
                        IRangeRuleBase rrb = ar.RangeRulesSet.FirstOrDefault() ?? (RangeRulesSet.Any() ? RangeRulesSet.First() : AndRulesSet.First(s => s.RangeRulesSet.Any()).RangeRulesSet.First());
                        rrb.ApplyRangeRule(affectingNode, true);
                        affectedParams = new List<IParam>((rrb as GeneralRulesManager.CrossConditionRules.RangeRule).AffectedParamsChanged);
                        return;
                    }
                }

                // The fallback mirrors the choose branch: the first direct range rule, or else the
                // first range rule of the first group with range rules, applied with false.
                IRangeRuleBase rangeRule2 = RangeRulesSet.Any() ? RangeRulesSet.First() : AndRulesSet.First(s => s.RangeRulesSet.Any()).RangeRulesSet.First();
                rangeRule2.ApplyRangeRule(affectingNode, false);
                affectedParams = new List<IParam>((rangeRule2 as GeneralRulesManager.CrossConditionRules.RangeRule).AffectedParamsChanged);
            }
        }

        /// <summary>
        /// Returns the AND of CheckRule over all given rules, and true for an empty sequence; the
        /// OR comes from callers testing direct rules one at a time. Each rule's source is looked
        /// up under param by the rule's own pointer and name. Only the first match is passed on as
        /// an IParam, and with no match CheckRule receives null.
        /// </summary>
        private bool CheckOrHideRule(IEnumerable<IVisibilityRule> rules, XmlElement param)
        {
            bool retVal = true;
            foreach (IVisibilityRule r in rules)
            {
                IEnumerable<XmlElement> affecting = CCRUtilities.RetrieveItem(r.AffectingPointer, r.Affecting, param);
                IParam oneParam = null;
                if (affecting.Any())
                {
                    oneParam = affecting.First() as IParam;
                }

                // RetrieveItem still runs for every rule, but once retVal is false, CheckRule is
                // no longer called.
                retVal = retVal && r.CheckRule(oneParam);
            }

            return retVal;
        }
    }
}
