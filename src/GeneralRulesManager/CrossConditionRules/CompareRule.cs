/*
 * Enforces a comparison between two params by changing one of them in place. The item found
 * through AffectedPointer/Affected is adjusted until it meets Operator against the item found
 * through RightPointer/Right. Both are looked up with CCRUtilities.RetrieveItem from a start
 * element, and only the first match of each is used. Three type pairings are handled: string
 * against string, int against int, and string against int; any other pairing changes nothing.
 * Integers are moved just far enough to meet the operator, while strings are copied, cut or padded
 * by length, and the changed param is reported through the out list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using DomainObjects.CrossConditionRules;
using DomainObjects.CrossConditionRules.CcrInterfaces;

namespace GeneralRulesManager.CrossConditionRules
{
    /// <summary>
    ///     Represents compare rule which observes behaviour of some params based on another param value
    /// </summary>
    public class CompareRule : BaseRule, ICompareRule
    {
        /// <summary>
        /// Default ovverrided constructor
        /// </summary>
        /// <param name="ownerParam"></param>
        public CompareRule(IParam ownerParam)
        {
            // The owner is later cast to XmlElement to serve as the default start node, so an
            // owner that is not an XmlElement leaves the start element null unless Execute is
            // given one.
            OwnerParam = ownerParam;
        }

        /// <summary>
        ///     Condition for this compare rule.
        /// </summary>
        /// <value>
        ///     The condition.
        /// </value>
        public ConditionOperators Operator
        {
            // Chooses which comparison Execute enforces; NULL, and any value without a case in the
            // switches, leave both params untouched.
            get;
            set;
        }


        /// <summary>
        ///     Sets right side increment value for "compared value".
        /// </summary>
        /// <value>The Right.</value>
        public string Right
        {
            // Name of the right-hand item, passed with RightPointer to CCRUtilities.RetrieveItem;
            // the item found must be an IParam<string> or IParam<int> for any comparison to run.
            get;
            set;
        }

        /// <summary>
        ///     Sets path for right side value of condition.
        /// </summary>
        /// <value>
        ///     This method is used when right side parameter for condition is specified with path
        ///     by corresponding XML-file.
        /// </value>
        public string RightPointer
        {
            // Passed as the pointer argument alongside Right; how the two combine is decided
            // inside CCRUtilities.RetrieveItem.
            get;
            set;
        }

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
                // Compare rules rewrite param values, not just visibility, so this is always
                // false.
                return false;
            }
        }

        /// <summary>
        /// Execute comparing rule, thus compare values of two params by rule and modify them.
        /// </summary>
        /// <param name="affectedParamsChanged">The affected params changed.</param>
        public override void Execute(out IList<IParam> affectedParamsChanged)
        {
            // Runs the rule for the InstallerExpert user class with the owner as start node.
            Execute(out affectedParamsChanged, currentUser: UserClassTypesEnum.InstallerExpert);
        }

        /// <summary>
        /// Looks up both sides, enforces Operator for the matching type pair and reports the
        /// affected param at most once. Values are changed on the param objects themselves, so a
        /// change takes effect even when it is not reported.
        /// </summary>
        public void Execute(out IList<IParam> affectedParamsChanged, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            // The as cast binds before ??, so a given startNode wins and otherwise the owner is
            // used when it is an XmlElement.
            var startElement = startNode ?? OwnerParam as XmlElement;
            // Always a fresh list, so callers get an empty list rather than null when nothing
            // changes.
            affectedParamsChanged = new List<IParam>();

            var someParamHasBeenModified = false;

            // Only the first match is used; if nothing matches, affected is null and none of the
            // type tests below pass.
            var affected = CCRUtilities.RetrieveItem(AffectedPointer, Affected, startElement).FirstOrDefault();
            var rightItem = CCRUtilities.RetrieveItem(RightPointer, Right, startElement).FirstOrDefault();

            // String against string: EQ copies the right text, while the ordering operators
            // compare lengths, not text.
            if (affected is IParam<string> && rightItem is IParam<string>)
            {
                var affectedStr = affected as IParam<string>;
                var rightItemStr = rightItem as IParam<string>;
                switch (Operator)
                {
                    case ConditionOperators.NULL:
                        break;
                    case ConditionOperators.EQ:
                        if (affectedStr.Value != rightItemStr.Value)
                        {
                            affectedStr.Value = rightItemStr.Value;

                            // Reference comparison: a change to the start element itself is
                            // applied but not added to affectedParamsChanged.
                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.NEQ:
                        if (affectedStr.Value == rightItemStr.Value && affectedStr.Value.Length > 0)
                        {
                            // Dropping the last character makes the values unequal. An empty value
                            // cannot be shortened and is left as it is.
                            affectedStr.Value = affectedStr.Value.Substring(0, affectedStr.Value.Length - 1);

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.LT:
                        // Lengths are read directly, so both values must be non-null in this and
                        // the following length-based cases.
                        if (affectedStr.Value.Length >= rightItemStr.Value.Length)
                        {
                            // Cuts the value to one less than the right length, e.g. right "abcd"
                            // (4) leaves "abc". A right value of "" leaves an empty value.
                            affectedStr.Value = affectedStr.Value.Substring(0, Math.Max(0, rightItemStr.Value.Length - 1));

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.LET:
                        // Cuts to exactly the right length, e.g. "abcdef" against "xyz" gives
                        // "abc".
                        if (affectedStr.Value.Length > rightItemStr.Value.Length)
                        {
                            affectedStr.Value = affectedStr.Value.Substring(0, rightItemStr.Value.Length);

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.GT:
                        if (affectedStr.Value.Length <= rightItemStr.Value.Length)
                        {
                            // Pads by repeating the last character until the value is longer than
                            // right, e.g. "ab" against "xyz" gives "abbb". An empty affected value
                            // is padded with spaces.
                            while (affectedStr.Value.Length <= rightItemStr.Value.Length)
                            {
                                affectedStr.Value = string.Format("{0}{1}", affectedStr.Value, affectedStr.Value.DefaultIfEmpty(' ').Last());
                            }

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.GET:
                        // Pads with the last character until the lengths match, e.g. "ab" against
                        // "wxyz" gives "abbb"; an empty value becomes spaces.
                        if (affectedStr.Value.Length < rightItemStr.Value.Length)
                        {
                            while (affectedStr.Value.Length < rightItemStr.Value.Length)
                            {
                                affectedStr.Value = string.Format("{0}{1}", affectedStr.Value, affectedStr.Value.DefaultIfEmpty(' ').Last());
                            }

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // Integer against integer: the affected value is moved to the closest value that meets
            // the operator, so LT gives right - 1, GT gives right + 1, and LET, GET and EQ give
            // right itself.
            if (affected is IParam<int> && rightItem is IParam<int>)
            {
                var affectedInt = affected as IParam<int>;
                var rightItemInt = rightItem as IParam<int>;
                switch (Operator)
                {
                    case ConditionOperators.NULL:
                        break;
                    case ConditionOperators.EQ:
                        if (affectedInt.Value != rightItemInt.Value)
                        {
                            affectedInt.Value = rightItemInt.Value;

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.NEQ:
                        if (affectedInt.Value == rightItemInt.Value)
                        {
                            // Stepping down by one makes equal values differ, e.g. 7 and 7 leave
                            // the affected param at 6.
                            affectedInt.Value = affectedInt.Value - 1;

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.LT:
                        if (affectedInt.Value >= rightItemInt.Value)
                        {
                            // E.g. affected 9 with right 5 becomes 4.
                            affectedInt.Value = rightItemInt.Value - 1;

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.LET:
                        if (affectedInt.Value > rightItemInt.Value)
                        {
                            affectedInt.Value = rightItemInt.Value;

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.GT:
                        if (affectedInt.Value <= rightItemInt.Value)
                        {
                            // E.g. affected 3 with right 5 becomes 6.
                            affectedInt.Value = rightItemInt.Value + 1;

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    case ConditionOperators.GET:
                        if (affectedInt.Value < rightItemInt.Value)
                        {
                            affectedInt.Value = rightItemInt.Value;

                            if (affected != startElement)
                            {
                                someParamHasBeenModified = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // String against integer: the integer is a target length for the string. In this block
            // every change is reported, with no comparison against the start element.
            if (affected is IParam<string> && rightItem is IParam<int>)
            {
                var affectedStr = affected as IParam<string>;
                var rightItemInt = rightItem as IParam<int>;

                switch (Operator)
                {
                    case ConditionOperators.NULL:
                        break;
                    case ConditionOperators.EQ:
                        // Pads a shorter string with its last character, or an empty one with
                        // spaces, and cuts a longer one to the target length.
                        if (affectedStr.Value.Length != rightItemInt.Value)
                        {
                            // E.g. target 5 turns "abc" into "abccc", and target 2 cuts "abcd" to
                            // "ab"; a negative target empties the string through Math.Max and is
                            // still flagged.
                            if (affectedStr.Value.Length > rightItemInt.Value)
                            {
                                affectedStr.Value = affectedStr.Value.Substring(0, Math.Max(0, rightItemInt.Value));
                            }
                            while (affectedStr.Value.Length < rightItemInt.Value)
                            {
                                affectedStr.Value = string.Format("{0}{1}", affectedStr.Value, affectedStr.Value.DefaultIfEmpty(' ').Last());
                            }
                            someParamHasBeenModified = true;
                        }
                        break;
                    case ConditionOperators.NEQ:
                        // Only a non-empty string can be shortened, so a target of 0 with an empty
                        // value leaves it as it is.
                        if (affectedStr.Value.Length == rightItemInt.Value && affectedStr.Value.Length > 0)
                        {
                            affectedStr.Value = affectedStr.Value.Substring(0, affectedStr.Value.Length - 1);
                            someParamHasBeenModified = true;
                        }
                        break;
                    case ConditionOperators.LT:
                        if (affectedStr.Value.Length >= rightItemInt.Value)
                        {
                            // Cuts to one less than the bound, e.g. 5 gives 4 characters. A bound
                            // of 0 leaves an empty string.
                            affectedStr.Value = affectedStr.Value.Substring(0, Math.Max(0, rightItemInt.Value - 1));
                            someParamHasBeenModified = true;
                        }
                        break;
                    case ConditionOperators.LET:
                        // The limit is first compared with the character count; only longer
                        // strings go on to the Base64 check.
                        if (affectedStr.Value.Length > rightItemInt.Value)
                        {
                            // For a value that passes IsBase64String, the limit applies to the
                            // decoded bytes, not to the characters.
                            if (affectedStr.Value.IsBase64String())
                            {
                                // E.g. 12 characters decoding to 9 bytes: with limit 10 the value
                                // stops here unchanged and unreported; with limit 8 the bytes are
                                // cut to 8 and re-encoded.
                                var byteCount = Convert.FromBase64String(affectedStr.Value).Count();
                                if (byteCount <= rightItemInt.Value)
                                {
                                    // This break leaves the switch, so the flag below stays false.
                                    break;
                                }
                                var bytes = Convert.FromBase64String(affectedStr.Value); ;
                                // Array.Resize keeps the leading bytes. The limit constrains only
                                // the decoded length, and 8 bytes still encode to 12 characters.
                                Array.Resize(ref bytes, rightItemInt.Value);
                                affectedStr.Value = Convert.ToBase64String(bytes);
                            }
                            else
                            {
                                // Plain text is cut to the limit, e.g. limit 3 turns "abcdef" into
                                // "abc".
                                affectedStr.Value = affectedStr.Value.Substring(0, rightItemInt.Value);
                            }
                            someParamHasBeenModified = true;
                        }
                        break;
                    case ConditionOperators.GT:
                        if (affectedStr.Value.Length <= rightItemInt.Value)
                        {
                            // Pads until the length exceeds the target, e.g. "ab" with 3 gives
                            // "abbb".
                            while (affectedStr.Value.Length <= rightItemInt.Value)
                            {
                                affectedStr.Value = string.Format("{0}{1}", affectedStr.Value, affectedStr.Value.DefaultIfEmpty(' ').Last());
                            }
                            someParamHasBeenModified = true;
                        }
                        break;
                    case ConditionOperators.GET:
                        if (affectedStr.Value.Length < rightItemInt.Value)
                        {
                            // Pads up to the target, e.g. "" with 2 gives two spaces.
                            while (affectedStr.Value.Length < rightItemInt.Value)
                            {
                                affectedStr.Value = string.Format("{0}{1}", affectedStr.Value, affectedStr.Value.DefaultIfEmpty(' ').Last());
                            }
                            someParamHasBeenModified = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Only the single looked-up affected param can be reported, so the list holds at most
            // one entry.
            if (someParamHasBeenModified)
            {
                affectedParamsChanged.Add(affected as IParam);
            }
        }
    }
}
