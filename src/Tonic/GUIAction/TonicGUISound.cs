using System;
using System.Collections.Generic;

namespace Tonic.GUIAction
{
	/// <summary>
	/// サウンドを登録するクラス
	/// </summary>
	[Serializable]
	public class TonicGUISound
	{
		public string	key;											//管理用のキー (inspector上で見えます)
		public Sound	sound;											//登録するサウンド
		/// <summary>
		/// Exactly one entry may be true, and its name list is ignored.
		/// </summary>
		public bool		isDefault					= false;		//デフォルトのサウンドならtrue 

		/// <summary>
		/// Names must be unique across all entries.
		/// </summary>
		public List<string>	targetResourceNameList	= new List<string>();	//対象のリソース名のリスト
	}
}
