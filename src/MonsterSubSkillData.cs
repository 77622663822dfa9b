/*
 * Serializable sub-skill data whose JSON loading is done entirely by the base class.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterSubSkillData : MonsterSkillBaseData {
  public MonsterSubSkillData() {
  }

  public void LoadJson(string json) {
    base.LoadJson(json);
  }
}
