/*
 * Changes which values a set of affected params may take, depending on a condition over another
 * param. CheckRangeRule evaluates the condition: the left item, read as an integer with bools as 1
 * or 0, is compared with a fixed list or with an integer looked up by path. ApplyRangeRule then
 * works on each affected param in one of three ways: it adds or removes enum entries in its In/Out
 * item sources, sets and clamps Min/Max limits, or forces a bool value and disables it. When the
 * condition is false, it undoes the item-source and bool-visibility changes. Reported params
 * collect in AffectedParamsChanged, which each ApplyRangeRule call clears first, and Execute hands
 * out a copy of it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using DomainObjects.Base;
using DomainObjects.CrossConditionRules;
using DomainObjects.CrossConditionRules.CcrInterfaces;
using DomainObjectsInterfaces.CcrInterfaces;
using IParamSet = Common.Interfaces.DomainObjects.IParamSet;

namespace GeneralRulesManager.CrossConditionRules
{
    /// <summary>
    /// Represents Range rule.
    /// </summary>
    public class RangeRule : BaseRule, IRangeRule
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeRule"/> class.
        /// </summary>
        /// <param name="ownerParam">The owner parameter.</param>
        public RangeRule(IParam ownerParam)
        {
            // OwnerParam, when it is an XmlElement, serves as the default start node for lookups.
            OwnerParam = ownerParam;
            // Created here so ApplyRangeRule can clear it on its first call.
            AffectedParamsChanged = new List<IParam>();
        }

        /// <summary>
        /// Gets or sets the affected parameters changed.
        /// </summary>
        /// <value>
        /// The affected parameters changed.
        /// </value>
        internal List<IParam> AffectedParamsChanged { get; set; }

        /// <summary>
        /// Gets or sets the value ranges.
        /// </summary>
        /// <value>
        /// The value ranges.
        /// </value>
        public List<IValueRange> ValueRanges { get; set; }             

        /// <summary>
        ///     Gets or sets 
        /// </summary>
        /// <value>The Left.</value>
        public string AffectingLeft
        {
            // Name of the left-hand item of the condition. When this is null and the right list is
            // null or starts with -1, the rule applies unconditionally.
            get;
            set;
        }

        /// <summary>
        ///     Infield of Condition of rule: affecting left and right.
        /// </summary>
        /// <value>
        ///     This method is used when applying left side parameter for condition is specified with path by corresponding
        ///     XML-file.
        /// </value>
        public string AffectingLeftPointer
        {
            // Passed alongside AffectingLeft to CCRUtilities.RetrieveItem; it plays no part in the
            // unconditional test in CheckRangeRule.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets 
        /// </summary>
        /// <value>The Right.</value>
        public List<int> AffectingRight
        {
            // Fixed right-hand values: EQ and NEQ test the whole list, the ordering operators use
            // only the first entry, and a first entry of -1 counts as no right side.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the affecting right XPath.
        /// </summary>
        /// <value>
        /// The affecting right XPath.
        /// </value>
        public string AffectingRightXPath { get; set; }

        /// <summary>
        ///     Returns path of affecting right.
        /// </summary>
        /// <value>The affecting right pointer.</value>
        public string AffectingRightPointer
        {
            // Used only together with AffectingRightXPath; when both are set, the looked-up value
            // replaces AffectingRight.
            get;
            set;
        }


        /// <summary>
        ///     Infield of rule: having IN or OUT value range.
        /// </summary>
        /// <value>The Operator.</value>
        public RangeOperators RangeOperator
        {
            // IN_VALUE_RANGE works on InItemsSource or on Min/Max limits, OUT_VALUE_RANGE on
            // OutItemsSource or on bool params.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the condition operator.
        /// </summary>
        /// <value>
        /// The condition operator.
        /// </value>
        public ConditionOperators CondOperator { get; set; }
       
        /// <summary>
        /// Gets or sets translation identifier.
        /// </summary>
        /// <value>
        /// The translation identifier.
        /// </value>
        public string TranslationId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance affects visibility only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance affects visibility only; otherwise, <c>false</c>.
        /// </value>
        public bool AffectsVisibilityOnly
        {
            get
            {
                // Range rules change values and item sources, so this is false.
                return false;
            }
        }

        /// <summary>
        /// Executesthe specified affected parameters changed.
        /// </summary>
        /// <param name="affectedParamsChanged">The affected parameters changed.</param>
        public override void Execute(out IList<IParam> affectedParamsChanged)
        {
            // Runs for the InstallerExpert user class with the owner as start node.
            Execute(out affectedParamsChanged, currentUser: UserClassTypesEnum.InstallerExpert);
        }

        public void Execute(out IList<IParam> affectedParamsChanged, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            // The as cast binds before ??, so startNode, when given, takes precedence over the
            // owner.
            var startElement = startNode ?? OwnerParam as XmlElement;

            var ruleRes = CheckRangeRule(startElement);
            // ApplyRangeRule refills AffectedParamsChanged, and the copy handed out below stays
            // intact when a later run clears it.
            ApplyRangeRule(startElement, ruleRes);

            //Affected params
            affectedParamsChanged = new List<IParam>(AffectedParamsChanged);
        }
        

        /// <summary>
        /// Check range rule
        /// </summary>
        /// <param name="affectingItem">The affecting item.</param>
        /// <returns></returns>
        public bool CheckRangeRule(XmlElement affectingItem)
        {
            // Stays false when the right list ends up empty or the operator has no case.
            var ret = false;
            // With no left name and no usable right list, the condition always holds. A non-null
            // but empty AffectingRight throws on the index here.
            if ((AffectingRight == null || AffectingRight[0] == -1) && AffectingLeft == null)
            {
                ret = true;
            }
            else
            {
                //Get left
                var left = CCRUtilities.RetrieveItem(AffectingLeftPointer, AffectingLeft, affectingItem).FirstOrDefault();

                // Filled from the path when both the right pointer and the XPath are set; if the
                // looked-up item is not an IParam<int>, the list stays empty and the result is
                // false.
                List<int> right = new List<int>();
                if (AffectingRightPointer != null && AffectingRightXPath != null)
                {
                    var firstOrDefault = CCRUtilities.RetrieveItem(AffectingRightPointer, AffectingRightXPath, affectingItem).FirstOrDefault();
                    if (firstOrDefault is IParam<int>)
                    {
                        right.Add((firstOrDefault as IParam<int>).Value);
                    }
                }
                else
                {
                    // The configured list is used as it is, not copied; a null here also yields
                    // false.
                    right = AffectingRight;
                }

                var int1 = -1;
                // Only int and bool left items can be compared; anything else, including no match,
                // makes the condition false.
                if (left is IParam<int>)
                {
                    int1 = (left as IParam<int>).Value;
                }
                else if (left is IParam<bool>)
                {
                    int1 = ((left as IParam<bool>).Value == true) ? 1 : 0;
                }
                else
                    return false;

                // E.g. right [2, 5] with left 5: EQ is true, NEQ false, LT compares 5 < 2 and is
                // false, and GET 5 >= 2 is true.
                if (right != null && right.Any())
                {
                    switch (CondOperator)
                    {
                        case ConditionOperators.EQ:
                            ret = right.Contains(int1);
                            break;
                        case ConditionOperators.NEQ:
                            ret = !right.Contains(int1);
                            break;
                        case ConditionOperators.LT:
                            ret = int1 < right[0];
                            break;
                        case ConditionOperators.LET:
                            ret = int1 <= right[0];
                            break;
                        case ConditionOperators.GT:
                            ret = int1 > right[0];
                            break;
                        case ConditionOperators.GET:
                            ret = int1 >= right[0];
                            break;
                        // NULL accepts any left value once a right side exists.
                        case ConditionOperators.NULL:
                            ret = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Applies the range rule based on specified value range and result of implying condition.
        /// </summary>
        /// <param name="affectingItem">The affecting item.</param>
        /// <param name="result">if set to <c>true</c> [result].</param>
        public bool ApplyRangeRule(XmlElement affectingItem, bool result)
        {
            // Only this call's changes are kept, so earlier reports are dropped.
            AffectedParamsChanged.Clear();
            bool ret = false;

            // Unlike the left side in CheckRangeRule, every matching item is processed, not just
            // the first.
            var affectedItems = CCRUtilities.RetrieveItem(
                AffectedPointer,
                Affected,
                affectingItem);

            if (affectedItems != null && affectedItems.Any())
            {
                foreach (var item in affectedItems)
                {
                    bool vis = false;
                    // Items that are not a Param are skipped and never reported.
                    var affectedItem = item as DomainObjects.Base.Param;

                    if (affectedItem != null)
                    {                        
                        if (result)
                        {
                            switch (RangeOperator)
                            {
                                case RangeOperators.IN_VALUE_RANGE:
                                    // Bool params are not supported with IN_VALUE_RANGE and throw,
                                    // whether or not the condition holds.
                                    if (affectedItem is IParam<bool>)
                                    {
                                        throw new System.NotImplementedException();
                                    }
                                    // && binds tighter than ||, so enum-backed int params and any
                                    // IParamSet go through the item sources, and all others
                                    // through Min/Max.
                                    if (affectedItem is IParam<int> && affectedItem.EnumName != null || affectedItem is IParamSet)
                                    {
                                        foreach (var range in ValueRanges)
                                        {                                            
                                            // The (int) cast throws when Minimum is null, and a
                                            // null Maximum makes the comparison false so the loop
                                            // is skipped. Ranges used here need numeric bounds,
                                            // e.g. Minimum 2 and Maximum 4 visits 2, 3 and 4.
                                            for (int i = (int)range.Minimum; i <= range.Maximum; i++)
                                            {
                                                if (!affectedItem.InItemsSource.ContainsKey(i))
                                                {
                                                    // Only values present in EnumSource are added, and
                                                    // keys already in InItemsSource are left alone, so
                                                    // repeated runs add nothing twice.
                                                    if (affectedItem.EnumSource.ContainsKey(i))
                                                    {
                                                        affectedItem.InItemsSource.Add(i, affectedItem.EnumSource[i]);
                                                    }
                                                }
                                            }
                                        }
                                        // The result of RecreateItemsSource decides whether the
                                        // param is reported.
                                        vis = affectedItem.RecreateItemsSource();
                                    }
                                    else
                                    {
                                        // Only the first range is used. A path bound is evaluated
                                        // with SelectSingleNode from the start element and read as
                                        // an IParam<int>, so a null start element, or a node that
                                        // is not an IParam<int>, throws.
                                        affectedItem.MinValue = (ValueRanges.First().MinimumPath == null)
                                                ? ValueRanges.First().Minimum.Value
                                                : (affectingItem.SelectSingleNode(ValueRanges.First().MinimumPath) as IParam<int>).Value;
                                        affectedItem.MaxValue = (ValueRanges.First().MaximumPath == null)
                                            ? ValueRanges.First().Maximum.Value
                                            : (affectingItem.SelectSingleNode(ValueRanges.First().MaximumPath) as IParam<int>).Value;
                                        if (affectedItem is IParam<int>)
                                        {
                                            // Only int params are clamped into the new limits;
                                            // other params receive the limits without being
                                            // reported.
                                            vis = CheckParamInRange(affectedItem as IParam<int>);
                                        }
                                    }
                                    break;
                                case RangeOperators.OUT_VALUE_RANGE:
                                    // For bools, the first range's Minimum picks the excluded
                                    // value: 1 excludes true, anything else excludes false.
                                    if (affectedItem is DomainObjects.Param<bool> && ValueRanges.Any())
                                    {
                                        var boolParam = affectedItem as Param<bool>;
                                        var firstBoolValue = ValueRanges.First().Minimum == 1;
                                        // Reported only when the value actually flips, e.g. range
                                        // 1 with value true gives vis true, and the value is then
                                        // forced to false.
                                        vis = boolParam.Value == firstBoolValue;
                                        boolParam.Value = !firstBoolValue;
                                        // Disabled even when no flip occurred; the false branch
                                        // restores visibility.
                                        boolParam.VisibilityState = VisibilityState.Disabled;
                                    }
                                    else
                                    {
                                        // Same walk as the IN case, but it fills OutItemsSource.
                                        foreach (var range in ValueRanges)
                                        {
                                            for (int i = (int) range.Minimum; i <= range.Maximum; i++)
                                            {
                                                if (!affectedItem.OutItemsSource.ContainsKey(i))
                                                {
                                                    if (affectedItem.EnumSource.ContainsKey(i))
                                                    {
                                                        affectedItem.OutItemsSource.Add(i, affectedItem.EnumSource[i]);
                                                    }
                                                }
                                            }
                                        }
                                        vis = affectedItem.RecreateItemsSource();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // A false condition removes the item-source entries for the same
                            // ranges that a true run added.
                            switch (RangeOperator)
                            {
                                case RangeOperators.IN_VALUE_RANGE:
                                        if (affectedItem is IParam<bool>)
                                        {
                                            throw new System.NotImplementedException();
                                        }
                                        // For other params nothing is restored here; MinValue and
                                        // MaxValue keep what a true run set.
                                        if (affectedItem is IParam<int> && affectedItem.EnumName != null || affectedItem is IParamSet)
                                        {
                                            foreach (var range in ValueRanges)
                                            {
                                                for (int i = (int) range.Minimum; i <= range.Maximum; i++)
                                                {
                                                    if (affectedItem.InItemsSource.ContainsKey(i))
                                                    {
                                                        affectedItem.InItemsSource.Remove(i);
                                                    }
                                                }
                                            }
                                            vis = affectedItem.RecreateItemsSource();
                                        }
                                    break;
                                case RangeOperators.OUT_VALUE_RANGE:
                                    if (affectedItem is Param<bool>)
                                    {
                                        // Only a disabled bool is restored to DefaultVisibility.
                                        // vis stays false, so the restore is not reported, and the
                                        // forced value is left as it is.
                                        if ((affectedItem as Param<bool>).VisibilityState == VisibilityState.Disabled)
                                        {
                                            (affectedItem as Param<bool>).VisibilityState =
                                                affectedItem.DefaultVisibility;
                                        }
                                    }
                                    else
                                    {
                                        foreach (var range in ValueRanges)
                                        {
                                            for (int i = (int) range.Minimum; i <= range.Maximum; i++)
                                            {
                                                if (affectedItem.OutItemsSource.ContainsKey(i))
                                                {
                                                    affectedItem.OutItemsSource.Remove(i);
                                                }
                                            }
                                        }
                                        vis = affectedItem.RecreateItemsSource();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    
                    if (vis)
                    {
                        AffectedParamsChanged.Add(affectedItem);
                    }

                    // ret tells the caller whether any param was reported in this run.
                    ret = ret || vis;
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Clamps the value into [MinValue, MaxValue] and returns true only when it had to move,
        /// e.g. limits 0..10 with value 12 give 10, and value -3 gives 0.
        /// </summary>
        private bool CheckParamInRange(IParam<int> param)
        {
            if (param.Value < param.MinValue)
            {
                param.Value = (int)param.MinValue;
                return true;
            }
            if (param.Value > param.MaxValue)
            {
                param.Value = (int)param.MaxValue;
                return true;
            }
            return false;
        }
    }
}
