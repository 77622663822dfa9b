/*
 * Fills one list row with a "Lv." level label and a text line, styles both by comparing the row's
 * level with jobLevel, and shows or hides the detail button and divider sprite. Initialize is the
 * entry point. The color rule components are looked up on first use and reused after that.
 */
using UnityEngine;

public class LevelAchievementBonusItem : MonoBehaviour {
	[SerializeField]
	private UILabel _levelLabel;
	[SerializeField]
	private UILabel _textLabel;
	[SerializeField]
	private UIButton _detailButton;
	[SerializeField]
	private UISprite _splitSprite;
	private LabelColorRuleComponent _levelLabelColor;
	private LabelColorRuleComponent _textLabelColor;

	public void Initialize (int level, int jobLevel, string text, bool isShowDetail, bool isSplitVisible, EventDelegate.Callback detailCallback) {
		// レベル
		this.SetLevel(level, jobLevel);
		// 文章
		this.SetText(text, level, jobLevel);
		_detailButton.gameObject.SetActive(isShowDetail);
		_splitSprite.enabled = isSplitVisible;
		// ボタン設定
		EventDelegate.Set(_detailButton.onClick, detailCallback);
	}

	private void SetLevel (int level, int jobLevel) {
		if (_levelLabelColor == null) {
			_levelLabelColor = _levelLabel.GetComponent<LabelColorRuleComponent>();
		}
		// レベルを設定する
		_levelLabel.text = string.Concat("Lv.", level);
		// A level at or below jobLevel gets no outline and strong colors. For example, level 10
		// with jobLevel 12 takes this branch, while level 13 takes the faint outlined branch.
		if (jobLevel >= level) {
			// 役職レベルを超えている場合
			_levelLabel.effectStyle = UILabel.Effect.None;
			_levelLabelColor.lineColorType = AppConfig.eLineColorType.Red;
			_levelLabelColor.effectColorType = AppConfig.eEffectColorType.DarkBrown;
		} else {
			// 役職レベルを超えていない場合
			_levelLabel.effectStyle = UILabel.Effect.Outline;
			_levelLabelColor.lineColorType = AppConfig.eLineColorType.Faint;
			_levelLabelColor.effectColorType = AppConfig.eEffectColorType.Faint;
		}
		_levelLabelColor.Refresh();
	}

	private void SetText (string text, int level, int jobLevel) {
		if (_textLabelColor == null) {
			_textLabelColor = _textLabel.GetComponent<LabelColorRuleComponent>();
		}
		// テキストを設定する
		_textLabel.text = text;
		if (jobLevel >= level) {
			// 役職レベルを超えている場合
			_textLabel.effectStyle = UILabel.Effect.None;
			// The same rule as SetLevel, except that the line color here is Brown instead of Red.
			_textLabelColor.lineColorType = AppConfig.eLineColorType.Brown;
			_textLabelColor.effectColorType = AppConfig.eEffectColorType.DarkBrown;
		} else {
			// 役職レベルを超えていない場合
			_textLabel.effectStyle = UILabel.Effect.Outline;
			_textLabelColor.lineColorType = AppConfig.eLineColorType.Faint;
			_textLabelColor.effectColorType = AppConfig.eEffectColorType.Faint;
		}
		_textLabelColor.Refresh();
	}
}
