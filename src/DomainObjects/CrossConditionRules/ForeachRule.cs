namespace DomainObjects.CrossConditionRules
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml;
  using BaseInterfaces.CrossConditionRules;
  using BaseInterfaces.Enums;
  using Common.Interfaces.DomainObjects;
  using DomainObjectsInterfaces.CcrInterfaces;
  using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

  /// <summary>
  /// Applies every rule of its set once for each node that Selector picks out under the owner
  /// param.
  /// </summary>
  public class ForeachRule : BaseRule, IForeachRule
  {
    public ForeachRule(IParam ownerParam)
    {
      this.OwnerParam = ownerParam;
      this.RuleSet = new GeneralRulesManager.CrossConditionRules.RulesSet();
    }

    /// <summary>
    /// Tis method executes the rules it contais in its set
    /// </summary>
    /// <param name="affectedParamsChanged">Returns the affected params after the execution of this rule</param>
    public override void Execute(out IList<IParam> affectedParamsChanged)
    {
      this.Execute(out affectedParamsChanged, BaseInterfaces.Enums.UserClassTypesEnum.InstallerBasic);
    }

    /// <summary>
    /// This property returns the list of params affected by the execution of this rule
    /// </summary>
    public override IList<IParam> AffectedParams
    {
      get
      {
        // After the first Execute this returns the list built by that run instead of searching
        // again.
        if (_affectedParams != null)
          return _affectedParams;

        List<IParam> temp = new List<IParam>();
        // OwnerParam must be an XmlElement, otherwise the cast gives null and SelectNodes throws.
        XmlNodeList nodeList = (this.OwnerParam as XmlElement).SelectNodes(this.Selector);

        foreach (object node in nodeList)
          foreach (ICrossConditionRule rule in this.RuleSet.RulesList)
          {
            // Composed rules report their own affected params for each node; simple rules are
            // resolved from their pointer and expression below. Duplicates are dropped in both
            // cases.
            if ((rule is IComposedRule))
            {
              foreach (IParam p in (rule as IComposedRule).GetAffectedParams((XmlElement)node))
              {
                if (!temp.Contains(p))
                  temp.Add(p);
              }
              continue;
            }

            // if rule is a simple rule do an appropiate actions
            if ((rule is BaseRule))
              foreach (IParam p in Enumerable.Cast<IParam>(CCRUtilities.RetrieveItem((rule as BaseRule).AffectedPointer, (rule as BaseRule).Affected, (XmlElement)node)))
              {
                if (!temp.Contains(p))
                  temp.Add(p);
              }
          }
        return temp;
      }
    }

    private IList<IParam> _affectedParams = null;

    /// <summary>
    /// This property returns true if this affects only visibility of controls/edit items
    /// for all of the rules on its list
    /// </summary>
    public bool AffectsVisibilityOnly
    {
      get
      {
        List<bool> temp = new List<bool>();

        foreach (ICrossConditionRule rule in this.RuleSet.RulesList)
        {
          bool validAffectedParam = false;
          foreach (IParam affParams in this.AffectedParams)
          {
            if (rule.AffectedParams.Contains(affParams))
              validAffectedParam = true;
          }

          if (validAffectedParam)
            temp.Add(rule.AffectsVisibilityOnly);
        }
        return !temp.Contains(false);
      }

    }

    /// <summary>
    /// Holds the list of params affecting this rule
    /// </summary>
    public IList<IParam> AffectingParams { get; private set; }

    public bool IsConditionValid { get; private set; }

    /// <summary>
    /// This method gets the owner param for this rule, i.e. the -param node element that will get executed by this rule
    /// </summary>
    public IParam OwnerParam { get; private set; }

    /// <summary>
    /// Contains the set of rules to executed by this foreach rule
    /// </summary>
    public IRulesSet RuleSet { get; set; }

    /// <summary>
    /// This property gets the XPath of the param to applaythe rule.
    /// Used if an conditioanl rule applies  on other param as its origen
    /// </summary>
    public string Selector { get; set; }

    /// <summary>
    /// Execute the rules in our set, it will run over all included rules if all conditions are verified
    /// </summary>
    /// <param name="affectedParams">out parameter of all the params that where affected by execution of this rule</param>
    public void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, bool executeUsabilityRules = true)
    {
      affectedParams = new List<IParam>();
      XmlNodeList nodeList = (this.OwnerParam as XmlElement).SelectNodes(this.Selector);
      IList<IParam> tempAffectedParams;

      foreach (object node in nodeList)
        foreach (ICrossConditionRule rule in this.RuleSet.RulesList)
        {
          if (!(rule is ICrossConditionRuleUsability) || executeUsabilityRules)
          {
            tempAffectedParams = new List<IParam>();
            (rule as IExecutableRule).Execute(out tempAffectedParams, currentUser, node as XmlElement);
            foreach (IParam p in tempAffectedParams)
              affectedParams.Add(p);
          }
        }
      // Cached so that AffectedParams and AffectsVisibilityOnly reflect this last run.
      _affectedParams = affectedParams;
    }
    /// <summary>
    /// Only reorders arguments; StartNode is not used.
    /// </summary>
    public void Execute(out IList<IParam> affectedParams, bool executeUsabilityRules, UserClassTypesEnum currentUser, IParam StartNode = null)
    {
      Execute(out affectedParams, currentUser, executeUsabilityRules);
    }
  }
}
