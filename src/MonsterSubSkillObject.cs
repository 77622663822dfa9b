/*
 * Sub-skill object whose initialization passes its data straight to the base class.
 */
using UnityEngine;

public class MonsterSubSkillObject : MonsterSkillBaseObject
{
    public MonsterSubSkillObject()
    {

    }
    
    public void InitData(MonsterSkillBaseData data)
    {
        base.InitData(data);
    }

       
}
