/*
 * Builds a read-only record of an id, an asset bundle name and a start and end time from a
 * dictionary, returning null when the input is null or any read or parse step fails.
 */
using System.Collections;
using System;
using UnityEngine;

public class BackgroundImageOrder {
	public int id { get; private set; }
	public string assetBundleName { get; private set; }
	public DateTime startDatetime { get; private set; }
	public DateTime endDatetime { get; private set; }

	/// <summary>
	/// Factory methods.
	/// </summary>
	public static BackgroundImageOrder Factory (IDictionary dic) {
		if (dic == null) {
			return null;
		}
		try {
			BackgroundImageOrder order = new BackgroundImageOrder();
			order.id = dic.GetInt("id");
			order.assetBundleName = dic.GetString("assetBundleName");
			// DateTime.Parse throws on a string it cannot read, and the catch below then logs it
			// and returns null.
			order.startDatetime = DateTime.Parse(dic.GetString("startDatetime"));
			order.endDatetime = DateTime.Parse(dic.GetString("endDatetime"));
			return order;
		} catch(Exception e) {
			Debug.LogError(e.Message);
			Debug.LogError(e.StackTrace);
			return null;
		}
	}
}
