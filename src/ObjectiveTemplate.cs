/*
 * Turns either one spreadsheet row, or an avatar enum value plus a description and goal, into an
 * objective template holding an ID, a goal, a description and a reward formula. For a row, Init
 * first builds the goal from column 0 and columns 1 to 4, which also sets the ID, then stores the
 * reward formula from column 5 and the description from column 6. The avatar overload fills the
 * same fields directly and encodes the avatar as a negative reward string. ObjectiveTemplateLoader
 * calls Init(row, true) once per CSV row, keeps the templates in a static list and later finds
 * them by TemplateID. ParseRewardString turns the stored formula into a number on demand, and
 * Instantiate wraps the template in an Objective.
 */
using System;
using System.Collections.Generic;

public class ObjectiveTemplate
{
    /// <summary>
    /// Lookup key that the loader's GetTemplate matches ignoring case. LoadObjectiveGoal sets it to
    /// the type name, or to "Use:" or "FullyUpgrade:" followed by the column 1 text. The avatar
    /// Init sets it to "Unlock" followed by the enum number.
    /// </summary>
    private string m_TemplateID;
    private string m_Name;
    private string m_Description;
    /// <summary>
    /// Holds either an arithmetic formula from column 5, such as "x*10", which ParseRewardString
    /// evaluates, or a negative integer string from the avatar Init, which ParseRewardString
    /// returns unchanged.
    /// </summary>
    private string m_RewardString;
    /// <summary>
    /// Concrete goal object chosen by the row's type in column 0. It stays null on a new template
    /// whose row type matches none of the names checked in LoadObjectiveGoal.
    /// </summary>
    private ObjectiveGoal m_ObjectiveGoal;
	
#region Properties
	public string Description     { get { return m_Description; } }
	public ObjectiveGoal Goal     { get { return m_ObjectiveGoal; } }
    public string TemplateID    { get { return m_TemplateID; } }
#endregion
	
    /// <summary>
    /// Initializes an Objective Template using a line in the .csv loaded by the
    /// ObjectiveTemplateLoader during startup.
    /// </summary>
    /// <param name="a_Data">Line in the .csv</param>
	public void Init(System.Data.DataRow a_Data, bool anIsForObjective)
	{
        // LoadObjectiveGoal reads columns 0 to 4 and throws FileLoadException on a number it
        // cannot parse. When it throws, the reward and description below are never stored.
        LoadObjectiveGoal(a_Data, anIsForObjective);
    	// Column 5 is kept as raw text and is not evaluated until ParseRewardString is called with
    	// a value.
    	m_RewardString = a_Data[5].ToString();
    	// Column 6 passes through ParseDescription, which stores it unchanged as the description.
    	ParseDescription(a_Data[6].ToString());
	}
    
    /// <summary>
    /// A seperate init method so we can initialize an avatar unlock with a template.
    /// </summary>
    /// <param name="anAvatarToBeUnlocked">Avatar to be unlocked</param>
    /// <param name="aDescription">Description of the AvatarUnlock</param>
    /// <param name="aGoal">Goal for this AvatarUnlock</param>
    public void Init(PlayerAvataretards anAvatarToBeUnlocked, string aDescription, ObjectiveGoal aGoal)
    {
        // The enum's integer value drives both the ID and the reward. For a value of 3, the ID
        // becomes "Unlock3" and the reward string becomes "-3".
        int _CastedEnum = (int)anAvatarToBeUnlocked;
        m_TemplateID = "Unlock" + _CastedEnum.ToString();
        // Negating the value lets ParseRewardString tell avatar rewards apart from formulas,
        // because it returns any reward string that parses as a negative integer directly. An enum
        // value of 0 gives "0", which is not below zero, so it takes the formula path and yields
        // 0.
        m_RewardString = (-_CastedEnum).ToString(); // Must be negative so we can casted back to an Avatar as a reward value
        m_Description = aDescription;
        // Unlike the row overload, no goal is built here; the caller's goal object is assigned to
        // the field.
        m_ObjectiveGoal = aGoal;
    }

    /// <summary>
    /// Parses the string of operations that need to be preformed to get the
    /// reward value and returns it as a float.
    /// </summary>
    /// <param name="a_Value">Value to be used in the reward calculation.</param>
    /// <returns></returns>
    public float ParseRewardString(int a_Value) 
    {
        // This check has to come before the split. Splitting "-3" on '-' gives an empty token and
        // "3", and the formula path would turn that into a_Value minus 3 instead of -3.
        int _DirectReward;
        if (int.TryParse(m_RewardString, out _DirectReward) && _DirectReward < 0)
        {
            // On this path a_Value is ignored and the negative number is returned as a float.
            return _DirectReward;
        }
        
        // The running total is a float, so division below keeps fractions. "x/4" with a_Value 10
        // gives 2.5, not 2.
        float _ReturnRewardValue = 0.0f;
        List<int> _Operands = new List<int>();
        List<char> _Operations = new List<char>();
        // Splitting drops the operator characters and leaves the operand tokens in order, so
        // "x*10" gives "x" and "10". An empty reward string gives a single empty token.
        string[] _TempNumSplit = m_RewardString.Split(new char[] {'*','/','-','+'});
        for(int i = 0; i < _TempNumSplit.Length; i++)
        {
            int _TempOperand = 0;
            // Any token that is not a whole integer stands for a_Value, whether it is a name, a
            // decimal such as "1.5" or an empty token. With a_Value 7, "x*10" gives operands 7 and
            // 10, and an empty reward string gives the single operand 7.
            if (!int.TryParse(_TempNumSplit[i], out _TempOperand))
            {
                _TempOperand = a_Value;
            }
            _Operands.Add(_TempOperand);
        }
        
        // A second pass collects the operators in the order they appear. Operator i-1 therefore
        // sits between operand i-1 and operand i, and n operators come with n+1 operands.
        for(int i = 0; i < m_RewardString.Length; i++)
        {
            if(m_RewardString[i] == '*' ||
               m_RewardString[i] == '/' ||
               m_RewardString[i] == '-' ||
               m_RewardString[i] == '+')
            {
                _Operations.Add(m_RewardString[i]);
            }
        }
        
        // The running total starts from the first operand, a number or a_Value. A formula with no
        // operator is that operand alone; "250" returns 250 whatever a_Value is.
        _ReturnRewardValue = _Operands[0];
        // Evaluation runs strictly left to right with no precedence. "2+3*x" with a_Value 4 gives
        // (2+3)*4 = 20, not 14.
        for(int i = 1; i < _Operands.Count; i++)
        {
            if (_Operations[i-1] == '*')
            {
                _ReturnRewardValue *= _Operands[i];
            } else if (_Operations[i-1] == '/')
            {
                _ReturnRewardValue /= _Operands[i];
            } else if (_Operations[i-1] == '+')
            {
                _ReturnRewardValue += _Operands[i];
            } else if (_Operations[i-1] == '-')
            {
                _ReturnRewardValue -= _Operands[i];
            }
        }
        
        // For "x*10" with a_Value 7, the loop multiplies 7 by 10 and returns 70.
        return _ReturnRewardValue;
    }

    /// <summary>
    /// Parses the description of the objective template from the .csv.
    /// </summary>
    /// <param name="a_DescriptionString">Description string from the .csv</param>
    private void ParseDescription(string a_DescriptionString) 
    {
        m_Description = a_DescriptionString;
    }
    
    /// <summary>
    /// Loads the goal object based on what type of the objective it is.
    /// </summary>
    /// <param name="a_Data">Data from the .csv.</param>
    /// <param name="anIsForObjective">Is the objective being initialized loaded an objective? (will be false if loading an achievement)</param>
    private void LoadObjectiveGoal(System.Data.DataRow a_Data, bool anIsForObjective)
    {
        // Column 0 names the objective type and is compared ignoring case, so "run" and "RUN" both
        // select this branch. Most branches then read min, max and step from columns 2, 3 and 4 in
        // that order.
        if (a_Data[0].ToString().Equals("Run", StringComparison.InvariantCultureIgnoreCase)) {
            
            // The -1 starting values only satisfy the out parameters. If a parse fails, the method
            // throws before any of them is used.
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;        
                        
            // The else-if chain stops at the first column that fails to parse and throws a
            // FileLoadException quoting that column's text, so later columns are not checked. A
            // blank cell also fails, since int.TryParse rejects an empty string.
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {     
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Run objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Run objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Run objective in Objectives.csv.");
            }

            // The three numbers go to the goal in min, max, step order exactly as parsed; this
            // method does no range checks on them.
            m_ObjectiveGoal = new ObjectiveRunGoal(_MinValue, _MaxValue, _StepValue);            
            // Every Run row gets the same ID, "Run". When the CSV holds several Run rows,
            // GetTemplate returns the first one loaded, since it scans the list in order and stops
            // at the first match.
            m_TemplateID = "Run";
            
        } else if (a_Data[0].ToString().Equals("Collect", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;     
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Collect objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Collect objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Collect objective in Objectives.csv.");
            }
                        
            // Same column layout and parse order as Run; only the goal class and ID differ.
            m_ObjectiveGoal = new ObjectiveCollectGoal(_MinValue, _MaxValue, _StepValue);
			m_TemplateID = "Collect";
			
        } else if (a_Data[0].ToString().Equals("Destroy", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;      
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Destroy objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Destroy objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Destroy objective in Objectives.csv.");
            }   
                    
            m_ObjectiveGoal = new ObjectiveDestroyGoal(_MinValue, _MaxValue, _StepValue);            
            m_TemplateID = "Destroy";
            
        } else if (a_Data[0].ToString().Equals("Evade", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                    
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Evade objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Evade objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Evade objective in Objectives.csv.");
            }       
            
            // Evade rows follow the same min, max, step layout, and all Evade rows share the ID
            // "Evade".
            m_ObjectiveGoal = new ObjectiveEvadeGoal(_MinValue, _MaxValue, _StepValue);
			m_TemplateID = "Evade";
			
        } else if (a_Data[0].ToString().Equals("Jump", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Jump objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Jump objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Jump objective in Objectives.csv.");
            } 
            
            m_ObjectiveGoal = new ObjectiveJumpGoal(_MinValue, _MaxValue, _StepValue);
			m_TemplateID = "Jump";
			
        } else if (a_Data[0].ToString().Equals("Dash", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                    
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Dash objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Dash objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Dash objective in Objectives.csv.");
            }         
            
            // Dash rows also share one fixed ID, so only the first Dash row can be found by
            // GetTemplate.
            m_ObjectiveGoal = new ObjectiveDashGoal(_MinValue, _MaxValue, _StepValue);            
            m_TemplateID = "Dash";
            
        } else if (a_Data[0].ToString().Equals("Fly", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Fly objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Fly objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Fly objective in Objectives.csv.");
            }
                        
            m_ObjectiveGoal = new ObjectiveFlyGoal(_MinValue, _MaxValue, _StepValue);
			m_TemplateID = "Fly";
			
        } else if (a_Data[0].ToString().Equals("Dive", StringComparison.InvariantCultureIgnoreCase)) {
                       
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;    
                     
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Dive objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Dive objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Dive objective in Objectives.csv.");
            }    
                    
            m_ObjectiveGoal = new ObjectiveDiveGoal(_MinValue, _MaxValue, _StepValue);            
            m_TemplateID = "Dive";
            
        } else if (a_Data[0].ToString().Equals("AirDash", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for AirDash objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for AirDash objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for AirDash objective in Objectives.csv.");
            }       
            
            m_ObjectiveGoal = new ObjectiveAirDashGoal(_MinValue, _MaxValue, _StepValue);            
            m_TemplateID = "AirDash";
            
        } else if (a_Data[0].ToString().Equals("DoubleJump", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for DoubleJump objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for DoubleJump objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for DoubleJump objective in Objectives.csv.");
            }  
              
            m_ObjectiveGoal = new ObjectiveDoubleJumpGoal(_MinValue, _MaxValue, _StepValue);
            m_TemplateID = "DoubleJump";
            
        } else if (a_Data[0].ToString().Equals("Use", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
            // Use is one of two types that read column 1. Here column 1 is the item name, which
            // goes into both the goal and the ID.
            string _Item = string.Empty;
            
			_Item = a_Data[1].ToString();            
            
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Use objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Use objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Use objective in Objectives.csv.");
            } 
            
            // The item name is passed ahead of min, max and step, unlike the other numeric goals.
            m_ObjectiveGoal = new ObjectiveUseGoal(_Item, _MinValue, _MaxValue, _StepValue);            
            // Because the item is part of the ID, rows for different items get distinct IDs, and
            // GetTemplate can find each one by its "Use:" key.
            m_TemplateID = "Use:" + _Item;
			
        } else if (a_Data[0].ToString().Equals("Slide", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
           
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Slide objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Slide objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Slide objective in Objectives.csv.");
            }
            
            m_ObjectiveGoal = new ObjectiveSlideGoal(_MinValue, _MaxValue, _StepValue);
            m_TemplateID = "Slide";
			
        } else if (a_Data[0].ToString().Equals("Upgrade", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
           
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() + 
                    " for Upgrade objective in Achievements.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Upgrade objective in Achievements.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Upgrade objective in Achievements.csv.");
            }
            
            m_ObjectiveGoal = new ObjectiveUpgradeGoal(_MinValue, _MaxValue, _StepValue);
            // Upgrade rows use the same three numeric columns and share the single ID "Upgrade".
            m_TemplateID = "Upgrade";
        } else if (a_Data[0].ToString().Equals("FullyUpgrade",StringComparison.InvariantCultureIgnoreCase)){

            // FullyUpgrade reads only column 1 and parses no numbers, so columns 2 to 4 can hold
            // anything for this type without throwing.
            string _Upgrade = string.Empty;
            _Upgrade = a_Data[1].ToString();
            
            m_ObjectiveGoal = new ObjectiveFullyUpgradeGoal(_Upgrade);
            // The ID is "FullyUpgrade:" followed by column 1, which gives each upgrade name its
            // own template.
            m_TemplateID = "FullyUpgrade:"+_Upgrade;
        } else if (a_Data[0].ToString().Equals("Score", StringComparison.InvariantCultureIgnoreCase)) {
            
            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
            
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Score objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Score objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Score objective in Objectives.csv.");
            }       
            
            // Score follows the same parse order; a non-numeric min, max or step throws before the
            // goal is built.
            m_ObjectiveGoal = new ObjectiveScoreGoal(_MinValue, _MaxValue, _StepValue);            
            m_TemplateID = "Score";
            
        } else if (a_Data[0].ToString().Equals("Combo", StringComparison.InvariantCultureIgnoreCase)) {

            int _MinValue = -1;
            int _MaxValue = -1;
            int _StepValue = -1;
                        
            if (!int.TryParse(a_Data[2].ToString(), out _MinValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse min goal value " + a_Data[2].ToString() +
                     " for Combo objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[3].ToString(), out _MaxValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse max goal value " + a_Data[3].ToString() +
                     " for Combo objective in Objectives.csv.");
            } else if (!int.TryParse(a_Data[4].ToString(), out _StepValue)) {
                throw new System.IO.FileLoadException(
                    "Failed to parse step value " + a_Data[4].ToString() +
                     " for Combo objective in Objectives.csv.");
            }            
            
			// Combo is the last type checked. A column 0 value that matches none of the names
			// builds no goal and sets no ID.
			m_ObjectiveGoal = new ObjectiveComboGoal(_MinValue, _MaxValue, _StepValue);
			m_TemplateID = "Combo";
		}
		
		SavedIntEntry _SE = null;
        if (anIsForObjective)
        {
            _SE = new SavedIntEntry("Objective." + m_TemplateID + ".Step", false);
        }
	}

    /// <summary>
    /// Instantiate an objective goal based on this template.
    /// </summary>
    /// <returns></returns>
    public Objective Instantiate()
    {
        // Each call creates a new Objective built from this template; this method does not change
        // the template itself.
        return new Objective(this);
    }
}
