using System.Collections.ObjectModel;
using System.Xml;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.CrossConditionRules;
using System.Collections.Generic;
using System.Linq;
using BaseInterfaces.Enums;
using DomainObjects.CrossConditionRules.CcrInterfaces;

namespace GeneralRulesManager.CrossConditionRules
{
    /// <summary>
    /// Default CCR implementation
    /// </summary>
    public class ChooseRule : BaseRule, IChooseRule
    {
        /// <summary>
        /// Gets the value symbol.
        /// </summary>
        /// <value>
        /// The value symbol.
        /// </value>
        private const char VALUE_SYMBOL = 'V';
        
        /// <summary>
        /// Gets the whitespace symbol.
        /// </summary>
        /// <value>
        /// The whitespace symbol.
        /// </value>
        private const char WHITESPACE_SYMBOL = ' ';

        public ChooseRule(IParam ownerParam)
        {
            OwnerParam = ownerParam;

            AffectedParamsChanged = new List<IParam>();
        }

        /// <summary>
        /// Gets or sets the affected params changed.
        /// </summary>
        /// <value>
        /// The affected params changed.
        /// </value>
        internal List<IParam> AffectedParamsChanged { get; set; }

        /// <summary>
        /// Gets or sets the left side of condition.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public string AffectingLeft { get; set; }
        /// <summary>
        /// Gets or sets the left side pointer of condition.
        /// </summary>
        /// <value>
        /// The left pointer.
        /// </value>
        public string AffectingLeftPointer { get; set; }
        /// <summary>
        /// Gets or sets the right side of condition.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        public string AffectingRight { get; set; }
        /// <summary>
        /// Gets or sets the right side pointer of condition.
        /// </summary>
        /// <value>
        /// The right pointer.
        /// </value>
        public string AffectingRightPointer { get; set; }
        /// <summary>
        /// Gets or sets the left side of affected item.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public string SourceLeft { get; set; }
        /// <summary>
        /// Gets or sets the left side pointer of affected item.
        /// </summary>
        /// <value>
        /// The left pointer.
        /// </value>
        public string SourceLeftPointer { get; set; }
        /// <summary>
        /// Gets or sets the right side of affected item.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        public string SourceRight { get; set; }
        /// <summary>
        /// Gets or sets the right side pointer of affected item.
        /// </summary>
        /// <value>
        /// The right pointer.
        /// </value>
        public string SourceRightPointer { get; set; }
        
        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>
        /// The operator.
        /// </value>
        public ConditionOperators Operator { get; set; }

        /// <summary>
        /// Gets the translation id.
        /// </summary>
        /// <value>
        /// The translation id.
        /// </value>
        public string TranslationId { get; set; }

        /// <summary>
        /// Executes rule.
        /// </summary>
        /// <param name="affectedParamsChanged">The affected params changed.</param>
        public override void Execute(out IList<IParam> affectedParamsChanged)
        {
            // The parameterless overload always evaluates as an engineer user with no start node.
            Execute(out affectedParamsChanged, UserClassTypesEnum.InstallerExpert);
        }

        /// <summary>
        /// Executes the specified affected params changed.
        /// </summary>
        /// <param name="affectedParamsChanged">The affected params changed.</param>
        /// <param name="startNode">The start node.</param>
        public void Execute(out IList<IParam> affectedParamsChanged, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            // An explicit start node takes precedence; otherwise the owner parameter is used only
            // if it is itself an XmlElement, and a null is passed on to the lookups.
            var affectingItem = startNode ?? OwnerParam as XmlElement;
            
            var resultCondition = CheckSetToChoose(affectingItem);

            // Evaluates the condition first, then applies its outcome to the same affecting item,
            // so both steps read from one resolved context.
            ApplySetToChooseRule(affectingItem, resultCondition);

            // Hands out a copy, so the caller's list is not affected when a later call clears
            // AffectedParamsChanged.
            affectedParamsChanged = new List<IParam>(AffectedParamsChanged);
        }

        /// <summary>
        /// Gets a value indicating whether [affects visibility only].
        /// </summary>
        /// <value>
        /// <c>true</c> if [affects visibility only]; otherwise, <c>false</c>.
        /// </value>
        public bool AffectsVisibilityOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Checks set to choose.
        /// </summary>
        /// <returns><c>true</c> if all conditions have been fulfilled, <c>false</c> otherwise.</returns>
        public bool CheckSetToChoose(XmlElement affectingItem)
        {
            var result = false;

            var leftParam = CCRUtilities.RetrieveItem(AffectingLeftPointer, AffectingLeft, affectingItem).FirstOrDefault();
            var rightValue = retrieveValueSet(affectingItem, AffectingRightPointer, AffectingRight);

            // retrieveValueSet never returns null, so in practice only a missing left item stops
            // evaluation here; an empty value list still reaches the operator switch.
            if (leftParam == null || rightValue == null)
            {
                return false;
            }

            // Only integer and boolean parameters are comparable; a boolean maps to 1 or 0, so a
            // value list of "V1" matches true.
            var leftValue = 0;
            if (leftParam is IParam<int>)
            {
                leftValue = (leftParam as IParam<int>).Value;
            }
            else if (leftParam is IParam<bool>)
            {
                leftValue = (leftParam as IParam<bool>).Value ? 1 : 0;
            }
            else
            {
                return false;
            }

            switch (Operator)
            {
                case ConditionOperators.EQ:
                    // EQ and NEQ test membership in the whole list, so "V2-4" matches a left value
                    // of 2, 3 or 4.
                    result = rightValue.Contains(leftValue);
                    break;
                case ConditionOperators.NEQ:
                    result = !rightValue.Contains(leftValue);
                    break;
                case ConditionOperators.LT:
                    // Ordering operators compare only against the first list entry and are false if
                    // the list is empty; for "V5,9" with GT, a left value of 7 is true.
                    result = rightValue.Any() && leftValue < rightValue[0];
                    break;
                case ConditionOperators.LET:
                    result = rightValue.Any() && leftValue <= rightValue[0];
                    break;
                case ConditionOperators.GT:
                    result = rightValue.Any() && leftValue > rightValue[0];
                    break;
                case ConditionOperators.GET:
                    result = rightValue.Any() && leftValue >= rightValue[0];
                    break;
                // NULL always yields true, so the affected items take the true values whatever the
                // left value is.
                case ConditionOperators.NULL:
                    result = true;
                    break;
            }
            // An operator with no case leaves the result false, which selects the alternative
            // values.
            return result;
        }

        /// <summary>
        /// Applies the set to choose rule.
        /// </summary>
        /// <param name="affectingItem">The affecting item.</param>
        /// <param name="result">if set to <c>true</c> [result].</param>
        public bool ApplySetToChooseRule(XmlElement affectingItem, bool result)
        {
            // Cleared on every application so the reported changes cover only this run.
            AffectedParamsChanged.Clear();

            var applied = false;

            var affectedItems = CCRUtilities.RetrieveItem(AffectedPointer, Affected, affectingItem);
            var valueSetLeft = retrieveValueSet(affectingItem, SourceLeftPointer, SourceLeft);
            var valueSetRight = retrieveValueSet(affectingItem, SourceRightPointer, SourceRight);

            // Nothing is applied unless at least one affected item is an integer parameter or a
            // parameter set.
            if (!affectedItems.Any(s => (s is IParam<int> || s is IParamSet)) || valueSetLeft == null)
            {
                return false;
            }

            if (result)
            {
                foreach (var affectedItem in affectedItems)
                {
                    // An integer parameter takes only the first value of the list and is reported
                    // only when its value actually changes.
                    if (affectedItem is IParam<int> && valueSetLeft.Any() && (affectedItem as IParam<int>).Value != valueSetLeft.First())
                    {
                        (affectedItem as IParam<int>).Value = valueSetLeft.First();
                        AffectedParamsChanged.Add(affectedItem as IParam);
                        applied = true;
                    }

                    if (affectedItem is IParamSet)
                    {
                        var paramSetInstance = affectedItem as ParamSet;

                        // Iterates over a copy of the keys, so the key collection is not
                        // enumerated directly while item states are being changed.
                        foreach (var containedKey in new ObservableCollection<int>(paramSetInstance.ItemsSource.Keys))
                        {
                            var paramSetItem = paramSetInstance.Set.FirstOrDefault(s => s.Item.Key == containedKey);
                            // First pass deselects every selected item whose key is not in the
                            // value list.
                            if (paramSetItem != null && paramSetItem.State && !valueSetLeft.Contains(containedKey))
                            {
                                paramSetItem.State = false;
                                // A set is added once per toggled item, so the same set can appear
                                // in the change list several times.
                                AffectedParamsChanged.Add(affectedItem as IParam);
                                applied = true;
                            }
                        }

                        // Second pass selects listed keys that are present in the set's source;
                        // listed keys absent from the source are ignored.
                        foreach (var value in valueSetLeft)
                        {
                            var paramSetItem = paramSetInstance.Set.FirstOrDefault(s => s.Item.Key == value);
                            if (paramSetItem != null && !paramSetItem.State && paramSetInstance.ItemsSource.ContainsKey(value))
                            {
                                paramSetItem.State = true;
                                AffectedParamsChanged.Add(affectedItem as IParam);
                                applied = true;
                            }
                        }
                    }
                }

                return applied;
            }
            else if (valueSetRight != null && valueSetRight.Any())
            {
                foreach (var affectedItem in affectedItems)
                {
                    if (affectedItem is IParam<int> && (affectedItem as IParam<int>).Value != valueSetRight.First())
                    {
                        (affectedItem as IParam<int>).Value = valueSetRight.First();
                        AffectedParamsChanged.Add(affectedItem as IParam);
                        applied = true;
                    }

                    if (affectedItem is IParamSet)
                    {
                        var paramSetInstance = affectedItem as ParamSet;

                        // Mirrors the true branch, using the alternative values in place of the
                        // true values.
                        foreach (var containedKey in new ObservableCollection<int>(paramSetInstance.ItemsSource.Keys))
                        {
                            var paramSetItem = paramSetInstance.Set.FirstOrDefault(s => s.Item.Key == containedKey);
                            if (paramSetItem != null && paramSetItem.State && !valueSetRight.Contains(containedKey))
                            {
                                paramSetItem.State = false;
                                AffectedParamsChanged.Add(affectedItem as IParam);
                                applied = true;
                            }
                        }

                        foreach (var value in valueSetRight)
                        {
                            var paramSetItem = paramSetInstance.Set.FirstOrDefault(s => s.Item.Key == value);
                            if (paramSetItem != null && !paramSetItem.State && paramSetInstance.ItemsSource.ContainsKey(value))
                            {
                                paramSetItem.State = true;
                                AffectedParamsChanged.Add(affectedItem as IParam);
                                applied = true;
                            }
                        }
                    }
                }

                return applied;
            }
            return applied;
        }

        /// <summary>
        /// Returns an empty list, never null, when the path is null or the referenced item is not
        /// an integer parameter.
        /// </summary>
        private List<int> retrieveValueSet(XmlElement affectingItem, string pointer, string path)
        {
            var values = new List<int>();

            // Checked before First() because First() throws on a null path; an empty string would
            // still throw there.
            if (path == null)
            {
                return values;
            }

            // A path starting with 'V' is a literal list: entries are separated by ',', '\' or
            // ';', and "a-b" expands to every integer from a to b inclusive. For example, "V1-3;7"
            // yields 1, 2, 3, 7.
            if (path.First() == VALUE_SYMBOL)
            {
                var subParts = path.Split(new[] { ',', '\\', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (var subPart in subParts)
                {
                    // A leading '-' also splits, so a negative literal is read as a range whose
                    // empty start parses to -1.
                    var extremeValues = subPart.Split('-');

                    if (extremeValues.Count() > 1)
                    {
                        var min = ExtractInt(extremeValues[0]);
                        var max = ExtractInt(extremeValues[1]);

                        // If min is greater than max the range adds nothing.
                        for (var value = min; value <= max; value++)
                        {
                            values.Add(value);
                        }
                    }
                    else if (extremeValues.Any())
                    {
                        // An entry that fails to parse is added as -1.
                        values.Add(ExtractInt(extremeValues[0]));
                    }
                }
            }
            else
            {
                var item = CCRUtilities.RetrieveItem(pointer, path, affectingItem).FirstOrDefault();

                if (item is IParam<int>)
                {
                    values.Add((item as IParam<int>).Value);
                }
            }

            return values;
        }

        /// <summary>
        /// Extracts the int.
        /// </summary>
        /// <param name="inputString">The input string.</param>
        /// <returns></returns>
        public static int ExtractInt(string inputString)
        {
            int result;
            // Removes spaces and every 'V', not only the leading one, before parsing.
            var preparedForParsing = inputString.Replace(WHITESPACE_SYMBOL.ToString(), string.Empty).Replace(VALUE_SYMBOL.ToString(), string.Empty);
            if (int.TryParse(preparedForParsing, out result))
            {
                return result;
            }

            // -1 is the result for any unparsable input, so it cannot be told apart from a literal
            // -1.
            return -1;
        }

        private int? retrieveValue(XmlElement affectingItem, string pointer, string path)
        {
            if (path == null)
            {
                return null;
            }

            // The single-value counterpart of retrieveValueSet: a literal returns its number or
            // null, and no ranges or lists are accepted.
            if (path.First() == VALUE_SYMBOL)
            {
                int value;
                var preparedForParsing = path.Replace(VALUE_SYMBOL.ToString(), string.Empty).Replace(WHITESPACE_SYMBOL.ToString(), string.Empty);
                if (int.TryParse(preparedForParsing, out value))
                {
                    return value;
                }

                return null;
            }

            var item = CCRUtilities.RetrieveItem(pointer, path, affectingItem).FirstOrDefault();

            if (item is IParam<int>)
            {
                return (item as IParam<int>).Value;
            }

            return null;
        }  
    }
}
