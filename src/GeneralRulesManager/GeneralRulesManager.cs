/*
 * Runs cross-condition rules and per-user visibility rules over a tree of parameters under one
 * root domain object. SubscribeRootDomainObject runs a full pass, branch rules then user rules,
 * and then moves the change subscriptions from the previous root to the new one. A parameter
 * change runs only that parameter's rules, usability rules included, and raises
 * ParamChangedValidationCompleted. An object change reruns the full pass while a flag mutes
 * parameter handling, then raises ObjectChangedValidationCompleted. Setting the current user also
 * reruns the full pass, letting user rules restore default visibility, and each pass records into
 * a fresh ExecutionInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjectsInterfaces.CcrInterfaces;
using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;
using Managers;

namespace GeneralRulesManager
{
    public class GeneralRulesManager : IGeneralRulesManager
    {
        /// <summary>
        /// Names of parameters whose change handling is in progress. If handling nests, for example
        /// a rule's change raising the parameter event again before the outer call ends, the inner
        /// call finds the outer name still listed, so only the outermost call raises the completion
        /// event.
        /// </summary>
        private readonly List<string> _applyingRulesList = new List<string>();

        private readonly Diagnostics _diagnostics;
        private UserClassTypesEnum _currentUser;
        /// <summary>
        /// Root whose events are subscribed; null until SubscribeRootDomainObject receives an
        /// IDomainObject, and while null a user change runs no pass.
        /// </summary>
        private IDomainObject _currentDomainObject;

        /// <summary>
        /// True only while onObjectChangedEvent runs its full pass, so parameter events raised
        /// meanwhile are ignored instead of handled one by one.
        /// </summary>
        private bool _isApplyingBranchRulesOnObjectChanged;

        public GeneralRulesManager(Diagnostics diagnostics,
            UserManager userManager)
        {
            _diagnostics = diagnostics;
            // Goes through the CurrentUser setter, but no root is subscribed yet, so no pass runs;
            // with no current user the field keeps the enum's default value.
            if (userManager.CurrentUser != null)
                CurrentUser = userManager.CurrentUser.Type;
            userManager.CurrentUserChanged += OnCurrentUserChanged;
        }

        public event Action<IParam, ParamChangedValidationResultEnum> ParamChangedValidationCompleted;
        public event Action<bool, bool, ObjectChangedValidationResultEnum> ObjectChangedValidationCompleted;

        /// <summary>
        /// Walks child nodes depth-first: parameters get user rules, nested parameter objects are
        /// descended into, other nodes are skipped. A node that is both counts as a parameter
        /// because that test comes first.
        /// </summary>
        private void ApplyUserRules(XmlElement sourceObject, IRulesExecutionInfo rulesExecutionInfo, bool isUserChanged = false)
        {
            if (sourceObject == null)
                return;
            foreach (object child in sourceObject.ChildNodes)
            {
                if (child is IParam)
                    ApplyParamUserRules(child as IParam, rulesExecutionInfo, isUserChanged);
                else if (child is IParamTool<string, object>)
                    ApplyUserRules(child as XmlElement, rulesExecutionInfo, isUserChanged);
            }
        }

        /// <summary>
        /// Sets one parameter's CCRVisibility from the level listed for the current user;
        /// parameters with no entry for that user are left alone. Each adjusted parameter gets a
        /// key with an empty rule list in ExecutedUserRules.
        /// </summary>
        private void ApplyParamUserRules(IParam param, IRulesExecutionInfo rulesExecutionInfo, bool isUserChanged)
        {
            var visibilityItem = param as IUserVisibilityItem;
            if (visibilityItem == null || !visibilityItem.UserVisibility.ContainsKey(CurrentUser)) return;

            // Raising case: with user level 3 and VisibilityState 2, CCRVisibility becomes 3,
            // whether or not the user just changed.
            if (visibilityItem.UserVisibility[CurrentUser] > param.VisibilityState)
            {
                if (!rulesExecutionInfo.ExecutedUserRules.ContainsKey(param))
                    rulesExecutionInfo.ExecutedUserRules.Add(param, new List<ICrossConditionRule>());
                param.CCRVisibility = visibilityItem.UserVisibility[CurrentUser];
            }
            else if (visibilityItem.UserVisibility[CurrentUser] <= param.DefaultVisibility &&
                param.DefaultVisibility < param.VisibilityState && isUserChanged && !((ICcrVisibilityItem)param).IsChangedByCcr)
            {
                // Restoring case, only on a user change and only when IsChangedByCcr is false:
                // with user level 1, default 2 and state 3, CCRVisibility goes back to 2.
                if (!rulesExecutionInfo.ExecutedUserRules.ContainsKey(param))
                    rulesExecutionInfo.ExecutedUserRules.Add(param, new List<ICrossConditionRule>());
                param.CCRVisibility = param.DefaultVisibility;
            }
        }

        /// <summary>
        /// Runs every parameter's rules in the subtree, usability rules excluded, and returns true
        /// if any rule that does more than change visibility affected a parameter.
        /// </summary>
        private bool ApplyBranchRules(XmlElement sourceObject, IRulesExecutionInfo rulesExecutionInfo)
        {
            var isChangedFirstLevelRulesMatched = false;
            if (sourceObject == null)
                return isChangedFirstLevelRulesMatched;

            foreach (object child in sourceObject.ChildNodes)
            {
                if (child is IParam)
                {
                    // The call comes before the OR so every child is processed even after an
                    // earlier match.
                    var isCurrentParamFirstLevelMatched = ApplyParamRules(child as IParam, rulesExecutionInfo, executeUsabilityRules: false);
                    isChangedFirstLevelRulesMatched = isChangedFirstLevelRulesMatched || isCurrentParamFirstLevelMatched;
                }
                else if (child is IParamTool<string, object>)
                {
                    var isCurrentObjectFirstLevelMatched = ApplyBranchRules(child as XmlElement, rulesExecutionInfo);
                    isChangedFirstLevelRulesMatched = isChangedFirstLevelRulesMatched || isCurrentObjectFirstLevelMatched;
                }
            }
            return isChangedFirstLevelRulesMatched;
        }

        /// <summary>
        /// Executes a parameter's rules in list order for the current user; no RuleSet yields
        /// false. A rule counts as fired when it reports any affected parameter; fired rules are
        /// recorded, but only ones not limited to visibility make the result true.
        /// </summary>
        private bool ApplyParamRules(IParam param, IRulesExecutionInfo rulesExecutionInfo, bool executeUsabilityRules = true)
        {
            var isChangedFirstLevelRulesMatched = false;
            if (param.RuleSet == null)
                return false;

            foreach (var rule in param.RuleSet.RulesList)
            {
                if (rule is ICrossConditionRuleUsability && !executeUsabilityRules) continue;

                IList<IParam> affectedParams = new List<IParam>();

                if (rule is IForeachRule)
                   (rule as IForeachRule).Execute(out affectedParams, CurrentUser, executeUsabilityRules);
                else
                    (rule as IExecutableRule).Execute(out affectedParams, CurrentUser);
                if (affectedParams.Any())
                {
                    AddExecutedRuleToSet(rule, param, rulesExecutionInfo);
                    if (!rule.AffectsVisibilityOnly)
                        isChangedFirstLevelRulesMatched = true;
                }
            }
            return isChangedFirstLevelRulesMatched;
        }

        private void AddExecutedRuleToSet(ICrossConditionRule rule, IParam param, IRulesExecutionInfo rulesExecutionInfo)
        {
            if (rulesExecutionInfo.ExecutedFirstLevelRules.ContainsKey(param))
                rulesExecutionInfo.ExecutedFirstLevelRules[param].Add(rule);
            else
                rulesExecutionInfo.ExecutedFirstLevelRules.Add(param, new List<ICrossConditionRule>() { rule });
        }

        private void OnCurrentUserChanged(IUser obj)
        {
            CurrentUser = obj.Type;
        }

        private UserClassTypesEnum CurrentUser
        {
            get
            {
                return _currentUser;
            }
            // Any assignment, even of the same value, reruns branch and user rules on the current
            // root with isUserChanged set so defaults can be restored; the pass result is
            // discarded and no event is raised.
            set
            {
                _currentUser = value;
                if (_currentDomainObject != null)
                {
                    IRulesExecutionInfo rulesExecutionInfo = new ExecutionInfo() { ChangedByRules = false };
                    ApplyBranchRules((XmlElement)_currentDomainObject, rulesExecutionInfo);
                    ApplyUserRules((XmlElement)_currentDomainObject, rulesExecutionInfo, true);
                }
            }
        }

        /// <summary>
        /// Applies rules to the new root before subscribing to it, sets ChangedByRules when a
        /// substantive rule fired, and returns true in every case.
        /// </summary>
        public bool SubscribeRootDomainObject(IDomainObjectBase domainObject, out IRulesExecutionInfo rulesExecutionInfo)
        {
            rulesExecutionInfo = new ExecutionInfo() { ChangedByRules = false };
            if (ApplyBranchRules((XmlElement)domainObject, rulesExecutionInfo))
                (rulesExecutionInfo as ExecutionInfo).ChangedByRules = true;
            ApplyUserRules((XmlElement)domainObject, rulesExecutionInfo);


            // Unsubscribing first keeps one handler pair per root, even when the same root is
            // passed again; a new root that is not an IDomainObject leaves nothing subscribed.
            if (_currentDomainObject != null)
            {
                _currentDomainObject.ParamChangedEvent -= onParamChangedEvent;
                _currentDomainObject.ObjectChangedEvent -= onObjectChangedEvent;
            }
            _currentDomainObject = domainObject as IDomainObject;

            if (_currentDomainObject != null)
            {
                _currentDomainObject.ParamChangedEvent += onParamChangedEvent;
                _currentDomainObject.ObjectChangedEvent += onObjectChangedEvent;
            }
            return true;
        }

        /// <summary>
        /// Finds the changed parameter by name on its parent; a missing parent, missing entry or
        /// non-parameter entry is logged and ends handling with no event. Usability rules run here,
        /// unlike in branch passes.
        /// </summary>
        private void onParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            //If the object changed event feild is true then need to wait until the branch rules would not applied on all the objects
            //After that the changed event feild would be false, and the generalRulesManager will apply the changes the user had made on 
            //the objects.
            if (_isApplyingBranchRulesOnObjectChanged)
                return;

            IRulesExecutionInfo rulesExecutionInfo = new ExecutionInfo { ChangedByRules = false };

            if (parameterSerializationBaseParentObject == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Source object is null");
                return;
            }

            if (parameterSerializationBaseParentObject[parameterName] == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot find " + parameterName +
                    "on source object " + parameterSerializationBaseParentObject);
                return;
            }

            if (!(parameterSerializationBaseParentObject[parameterName] is IParam))
            {
                _diagnostics.Logger.log(logLevels.Error, parameterName + "on source object " +
                    parameterSerializationBaseParentObject + " is not IParam");
                return;
            }
            var parameter = parameterSerializationBaseParentObject[parameterName] as IParam;

           _applyingRulesList.Add(parameterName);

            var isChangedByRules = ApplyParamRules(parameter, rulesExecutionInfo);

            // ValidationOkJobChanged (the whole job is sent again) when a rule that does more than
            // change visibility fired; otherwise ValidationOk, and the change stays local.
            var usabilityResult = isChangedByRules ? ParamChangedValidationResultEnum.ValidationOkJobChanged : ParamChangedValidationResultEnum.ValidationOk;

            // Remove drops a single entry, so a name listed twice by nested handling is cleared
            // one level at a time.
            if (_applyingRulesList.Contains(parameterName))
                _applyingRulesList.Remove(parameterName);

            if (ParamChangedValidationCompleted != null && !_applyingRulesList.Any())
            {
                ParamChangedValidationCompleted(parameterSerializationBaseParentObject[parameterName] as IParam, usabilityResult);
            }
        }

        /// <summary>
        /// Does the same lookup and checks as onParamChangedEvent and runs the parameter's rules,
        /// but tracks no in-progress name, discards the result and raises no event.
        /// </summary>
        private void environmentParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            //If the object changed event feild is true then need to wait until the branch rules would not applied on all the objects
            //After that the changed event feild would be false, and the generalRulesManager will apply the changes the user had made on 
            //the objects.
            if (_isApplyingBranchRulesOnObjectChanged)
                return;

            IRulesExecutionInfo rulesExecutionInfo = new ExecutionInfo { ChangedByRules = false };

            if (parameterSerializationBaseParentObject == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Source object is null");
                return;
            }

            if (parameterSerializationBaseParentObject[parameterName] == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot find " + parameterName +
                    "on source object " + parameterSerializationBaseParentObject);
                return;
            }

            if (!(parameterSerializationBaseParentObject[parameterName] is IParam))
            {
                _diagnostics.Logger.log(logLevels.Error, parameterName + "on source object " +
                    parameterSerializationBaseParentObject + " is not IParam");
                return;
            }
            var parameter = parameterSerializationBaseParentObject[parameterName] as IParam;

            ApplyParamRules(parameter, rulesExecutionInfo);
        }

        /// <summary>
        /// Sets the mute flag around a full branch and user pass without default restoration, then
        /// reports ValidationOk and passes both flags through unchanged; whether rules changed
        /// anything is not reported.
        /// </summary>
        private void onObjectChangedEvent(Boolean needAcquireImage, Boolean needGetResult)
        {
            _isApplyingBranchRulesOnObjectChanged = true;
            IRulesExecutionInfo rulesExecutionInfo = new ExecutionInfo() { ChangedByRules = false };
            ApplyBranchRules((XmlElement)_currentDomainObject, rulesExecutionInfo);
            ApplyUserRules((XmlElement)_currentDomainObject, rulesExecutionInfo);
            _isApplyingBranchRulesOnObjectChanged = false;
            if (ObjectChangedValidationCompleted != null)
                ObjectChangedValidationCompleted(needAcquireImage, needGetResult, ObjectChangedValidationResultEnum.ValidationOk);
        }
    }
}
