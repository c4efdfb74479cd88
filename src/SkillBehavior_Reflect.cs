/*
 * Does nothing on start or per frame; ending only clears _isInitializing, which marks the skill
 * finished.
 */
using UnityEngine;

public class SkillBehavior_Reflect : SkillObjectBehavior
{
    public override void End_SkillBehavior()
    {
		_isInitializing = false;
	}
    public override void Init_SkillBehavior()
    {
    }
    public override void Update_SkillBehavior()
    {
    }
}
