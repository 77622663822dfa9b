/*
 * Inspector entry pairing an animation set with the resource names it applies to, or marking it as
 * the one fallback entry.
 */
using System;
using System.Collections.Generic;
using Tonic.GUIAnimation;

namespace Tonic.GUIAction
{
	/// <summary>
	/// アニメーションを登録するクラス
	/// </summary>
	[Serializable]
	public class TonicGUIAnim
	{
		public string				key;												//管理用のキー (inspector上で見えます)
		public BasicAnimationSet	animationSet;									//登録するデータ
		public bool					isDefault			= false;					//デフォルトのデータならtrue 

		public List<string>			targetResourceNameList	= new List<string>();	//対象のリソース名のリスト
	}
}
