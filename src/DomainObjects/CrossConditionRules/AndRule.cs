/*
 * Combines several child rules of one kind into a single AND condition and applies the outcome to
 * the params they target. Execute looks at the hide, enable, range and choose lists in that order
 * and runs only the first non-empty one, ignoring the others even when they are filled. Each
 * branch ANDs every rule's check against the affecting XML element. It then uses the first rule of
 * the set to find or update the target, since all rules in a set share it. The params each branch
 * reports as changed are returned and also kept for AffectedParams, which therefore reflects only
 * the latest Execute.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Xml;
using Common.Interfaces.DomainObjects;
using BaseInterfaces.Enums;
using DomainObjectsInterfaces.CcrInterfaces;
using Common.Enums;
using BaseInterfaces.CrossConditionRules;
using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjects.CrossConditionRules
{
    /// <summary>
    /// One instance belongs to a single owner param, and its four rule lists are filled from
    /// outside through the public setters.
    /// </summary>
    internal class AndRule : IAndRule, ICrossConditionRule, IExecutableRule, IComposedRule
    {
        /// <summary>
        /// Null until the first Execute, then holds the out list of the most recent run.
        /// </summary>
        private IList<IParam> _affectedParams;
        public AndRule(IParam ownerParam)
        {
            OwnerParam = ownerParam;
            // All four lists start empty so the Any() checks in Execute and GetAffectedParams
            // never meet null, unless a setter later assigns one.
            HideRulesSet = new List<IHideRuleBase>();
            RangeRulesSet = new List<IRangeRuleBase>();
            ChooseRulesSet = new List<IChooseRuleBase>();
            EnableRulesSet = new List<IEnableRuleBase>();
        }

        public List<IHideRuleBase> HideRulesSet { get; set; }
        public List<IEnableRuleBase> EnableRulesSet { get; set; }
        public List<IRangeRuleBase> RangeRulesSet { get; set; }
        public List<IChooseRuleBase> ChooseRulesSet { get; set; }

        public IList<IParam> AffectedParams
        {
            get
            {
                // Before any Execute, every read returns a fresh empty list, so items added to it
                // are not kept.
                if (_affectedParams == null)
                {
                    return new List<IParam>();
                }
                return _affectedParams;
            }
        }

        public IList<IParam> AffectingParams { get; private set; }
        public bool IsConditionValid { get; private set; }

        public IParam OwnerParam { get; internal set; }

        /// <summary>
        /// Executes the and rule.
        /// </summary>
        /// <param name="affectedParams">The params whose state was changed.</param>
        /// <param name="currentUser">The current user.</param>
        /// <param name="startNode">The start node. If null the param itself is used.</param>
        public void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            // The as operator binds tighter than ??, so this is startNode, else the owner param
            // when it is itself an XmlElement, else null; that null is then passed on to every
            // rule check.
            var affectingItem = startNode ?? OwnerParam as XmlElement;
            affectedParams = new List<IParam>();

            // Only one set runs: with both hide and range rules filled, for example, only the hide
            // rules are evaluated and the range rules are skipped.
            if (HideRulesSet.Any())
            {
                ExecuteHideRuleSet(HideRulesSet, affectingItem, currentUser, out affectedParams);
            }
            else if (EnableRulesSet.Any())
            {
                ExecuteEnableRuleSet(EnableRulesSet, affectingItem, currentUser, out affectedParams);
            }
            else if (RangeRulesSet.Any())
            {
                ExecuteRangeRuleSet(RangeRulesSet, affectingItem, out affectedParams);
            }
            else if (ChooseRulesSet.Any())
            {
                ExecuteChoseRuleSet(ChooseRulesSet, affectingItem, out affectedParams);
            }

            // Stored after the branch so AffectedParams returns this run's list; if all four sets
            // are empty this is the empty list created above.
            _affectedParams = affectedParams;
        }

        public void Execute(out IList<IParam> affectedParamsChanged)
        {
            // Defaults to the InstallerExpert user class and, through the null start node, to the
            // owner param as the affecting element.
            Execute(out affectedParamsChanged, UserClassTypesEnum.InstallerExpert);
        }


        public bool AffectsVisibilityOnly
        {
            get
            {
                string xpath = null;
                bool? affectsVisibility = null;
                Type type = null;
                // The helper fills all three outputs from the rule lists; only the visibility flag
                // is read here, and .Value throws InvalidOperationException if the helper leaves
                // it null.
                CCRUtilities.CheckExtractRuleTypeAndXPath(HideRulesSet, EnableRulesSet, RangeRulesSet, ChooseRulesSet, out type, out xpath, out affectsVisibility);
                return affectsVisibility.Value;
            }
        }

        public string AffectedXPath
        {
            get
            {
                string xpath = null;
                bool? affectsVisibility = null;
                Type type = null;
                // Same extraction as AffectsVisibilityOnly, but only the XPath output is used.
                CCRUtilities.CheckExtractRuleTypeAndXPath(HideRulesSet, EnableRulesSet, RangeRulesSet, ChooseRulesSet, out type, out xpath, out affectsVisibility);
                return xpath;
            }
        }

        /// <summary>
        /// Gets the affected params.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public IList<IParam> GetAffectedParams(XmlElement node)
        {
            var onlyBaseRules = new List<object>();
            // Uses the same priority as Execute so the reported params match the set that would
            // run; Cast<BaseRule> throws InvalidCastException for any rule that is not a BaseRule.
            if (HideRulesSet.Any())
            {
                onlyBaseRules.AddRange(HideRulesSet.Cast<BaseRule>());
            }
            else if (EnableRulesSet.Any())
            {
                onlyBaseRules.AddRange(EnableRulesSet.Cast<BaseRule>());
            }
            else if (RangeRulesSet.Any())
            {
                onlyBaseRules.AddRange(RangeRulesSet.Cast<BaseRule>());
            }
            else if (ChooseRulesSet.Any())
            {
                onlyBaseRules.AddRange(ChooseRulesSet.Cast<BaseRule>());
            }
            else
            {
                // With no rules in any set, nothing can be affected.
                return new List<IParam>();
            }

            var affectedParams = new List<IParam>();
            // Each rule's params are appended without removing duplicates, so a param targeted by
            // two rules appears twice.
            foreach (var rule in onlyBaseRules)
            {
                if (rule is BaseRule)
                {
                    // Resolves the rule's affected pointer relative to node; every retrieved item
                    // is cast to IParam, so a non-param item throws here instead of being skipped
                    // as in Execute.
                    affectedParams.AddRange(CCRUtilities.RetrieveItem((rule as BaseRule).AffectedPointer, (rule as BaseRule).Affected, node).Cast<IParam>());
                    continue;
                }
                if (rule is IComposedRule)
                {
                    affectedParams.AddRange((rule as IComposedRule).GetAffectedParams(node));
                    continue;
                }
            }
            return affectedParams;
        }


        /// <summary>
        /// Executes the chose rule set.
        /// </summary>
        /// <param name="chooseRulesSet">The choose rules set.</param>
        /// <param name="affectingItem">The affecting item.</param>
        /// <param name="affectedParams">The affected params.</param>
        private bool ExecuteChoseRuleSet(List<IChooseRuleBase> chooseRulesSet, XmlElement affectingItem, out IList<IParam> affectedParams)
        {
            affectedParams = new List<IParam>();
            // Starts true so the AND begins neutral; because of &&, no rule after the first false
            // one is checked at all.
            var chooseRule = true;
            foreach (var rule in chooseRulesSet)
            {
                chooseRule = chooseRule && rule.CheckSetToChoose(affectingItem);
            }
            // no difference which rule, since every chooseRule has attribute affecting pointing to the same param
            var first = chooseRulesSet.First();
            // The combined flag is applied once, through the first rule, and its bool result is
            // returned while the out list remains the empty one created above.
            return first.ApplySetToChooseRule(affectingItem, chooseRule);
        }

        /// <summary>
        /// Executes the hide rule set.
        /// </summary>
        /// <param name="hideRulesSet">The hide rules set.</param>
        /// <param name="affectingItem">The affecting item.</param>
        /// <param name="affectedParams">The affected params.</param>
        private void ExecuteHideRuleSet(List<IHideRuleBase> hideRulesSet, XmlElement affectingItem, UserClassTypesEnum CurrentUser, out IList<IParam> affectedParams)
        {
            affectedParams = new List<IParam>();
            // Example: checks giving true, false, true combine to false; the third CheckRule is
            // skipped by &&, though its item is still retrieved on the line below.
            var hideRule = true;
            foreach (var rule in hideRulesSet)
            {
                // Only the first matching item is checked; when the pointer finds nothing, null is
                // handed to CheckRule.
                var checkItem = CCRUtilities.RetrieveItem(rule.AffectingPointer, rule.Affecting, affectingItem).FirstOrDefault();
                hideRule = hideRule && rule.CheckRule(checkItem);
            }

            // no difference which rule, since every hideRule has attribute affecting pointing to the same param
            foreach (var item in CCRUtilities.RetrieveItem(hideRulesSet.First().AffectedPointer, hideRulesSet.First().Affected, affectingItem))
            {
                // Items that are not IParam are skipped without any change or report.
                var param = item as IParam;
                if (param != null)
                {
                    if (hideRule) // if true the param has to be hidden.
                    {
                        // VisibilityState is read before and after the write because setting
                        // CCRVisibility may not change the effective state; only real changes are
                        // reported.
                        var oldVisibility = param.VisibilityState;
                        param.CCRVisibility = VisibilityState.Not_visible;
                        if(oldVisibility != param.VisibilityState)
                        {
                            affectedParams.Add(param);
                        }
                        continue;
                    }
                    else // if false check user backdoor
                    {
                        // When the AND result is false the param would be shown, but an entry for
                        // the current user takes precedence: Not_visible leaves the param
                        // untouched and unreported, and Disabled forces it disabled.
                        if (param != null && param.UserVisibility.ContainsKey(CurrentUser) && param.UserVisibility[CurrentUser] == VisibilityState.Not_visible)
                        {
                            continue;
                        }
                        else if (param != null && param.UserVisibility.ContainsKey(CurrentUser) && param.UserVisibility[CurrentUser] == VisibilityState.Disabled)
                        {
                            // Compared before writing, so the param is reported only when it was
                            // not already disabled.
                            if (param.VisibilityState != VisibilityState.Disabled)
                            {
                                param.CCRVisibility = VisibilityState.Disabled;
                                affectedParams.Add(param);
                            }
                            continue;
                        }
                    }
                    // Reached only when the AND result is false and the current user has no entry,
                    // or an entry other than Not_visible or Disabled; the param is then enabled.
                    var previousVisibility = param.VisibilityState;
                    param.CCRVisibility = VisibilityState.Enabled;
                    if (previousVisibility != param.VisibilityState)
                    {
                        affectedParams.Add(param);
                    }
                }
            }
        }


        /// <summary>
        /// Executes the enable rule set.
        /// </summary>
        /// <param name="enableRulesSet">The enable rules set.</param>
        /// <param name="affectingItem">The affecting item.</param>
        /// <param name="affectedParams">The affected params.</param>
        private void ExecuteEnableRuleSet(List<IEnableRuleBase> enableRulesSet, XmlElement affectingItem, UserClassTypesEnum CurrentUser, out IList<IParam> affectedParams)
        {
            affectedParams = new List<IParam>();
            // Example: two enable rules that both check true leave the param enabled, subject to
            // the user entry; if either is false the param is hidden.
            var enableRule = true;
            foreach (var rule in enableRulesSet)
            {
                var checkItem = CCRUtilities.RetrieveItem(rule.AffectingPointer, rule.Affecting, affectingItem).FirstOrDefault();
                enableRule = enableRule && rule.CheckRule(checkItem);
            }

            // no difference which rule, since every enableRule has attribute affecting pointing to the same param
            foreach (var item in CCRUtilities.RetrieveItem(enableRulesSet.First().AffectedPointer, enableRulesSet.First().Affected, affectingItem))
            {
                var param = item as IParam;
                if (param != null)
                {
                    // Inverse of the hide set: a false AND result hides the param, while a true
                    // one goes through the same user check and enabling steps as
                    // ExecuteHideRuleSet.
                    if (!enableRule) // if true the param has to be hidden.
                    {
                        var oldVisibility = param.VisibilityState;
                        param.CCRVisibility = VisibilityState.Not_visible;
                        if (oldVisibility != param.VisibilityState)
                        {
                            affectedParams.Add(param);
                        }
                        continue;
                    }
                    else // if false check user backdoor
                    {
                        if (param != null && param.UserVisibility.ContainsKey(CurrentUser) && param.UserVisibility[CurrentUser] == VisibilityState.Not_visible)
                        {
                            continue;
                        }
                        else if (param != null && param.UserVisibility.ContainsKey(CurrentUser) && param.UserVisibility[CurrentUser] == VisibilityState.Disabled)
                        {
                            if (param.VisibilityState != VisibilityState.Disabled)
                            {
                                param.CCRVisibility = VisibilityState.Disabled;
                                affectedParams.Add(param);
                            }
                            continue;
                        }
                    }
                    var previousVisibility = param.VisibilityState;
                    param.CCRVisibility = VisibilityState.Enabled;
                    if (previousVisibility != param.VisibilityState)
                    {
                        affectedParams.Add(param);
                    }
                }
            }
        }


        /// <summary>
        /// Executes the range rule set.
        /// </summary>
        /// <param name="rangeRulesSet">The range rules set.</param>
        /// <param name="affectingItem">The affecting item.</param>
        /// <param name="affectedParams">The affected params.</param>
        private void ExecuteRangeRuleSet(List<IRangeRuleBase> rangeRulesSet, XmlElement affectingItem, out IList<IParam> affectedParams)
        {
            // Aggregate with && gives the same AND as the loops above: it starts from true, and
            // once current is false CheckRangeRule is not called for the remaining rules; each
            // rule receives the affecting element itself rather than a retrieved item.
            var isRangeValid = rangeRulesSet.Aggregate(true, (current, rangeRule) => current && rangeRule.CheckRangeRule(affectingItem));

            // no difference which rule, since every rangeRule has attribute affecting pointing to the same param
            var first = rangeRulesSet.First();
            // The combined result is applied once, through the first rule only.
            first.ApplyRangeRule(affectingItem, isRangeValid);
            // The changed params come from the first rule after it applied the result, copied into
            // a new list so later changes to the rule's collection do not alter what is returned.
            affectedParams = new List<IParam>((first as GeneralRulesManager.CrossConditionRules.RangeRule).AffectedParamsChanged);
        }
    }
}
