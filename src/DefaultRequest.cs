using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

/// <summary>
/// One call to the game server: the parameters go as a JSON object to AppConfig.SERVER_URL + path,
/// the JSON reply is parsed into Dictionary&lt;string, object&gt;/List&lt;object&gt;, handed to
/// parseContents and the result to OnResult, on the player loop. An error reply or a failed
/// connection is logged and reaches OnErrorResult.
/// </summary>
public abstract class DefaultRequest<T>
{
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public Action<T> OnResult;
    public Action OnErrorResult;

    readonly Dictionary<string, object> param = new Dictionary<string, object>();

    public abstract string path { get; }

    protected abstract T parseContents(object content);

    public void AddParam(string key, object value)
    {
        param[key] = value;
    }

    public void Send()
    {
        SystemManager.Instance.StartCoroutine(IE_Send());
    }

    public IEnumerator IE_Send()
    {
        var body = new StringContent(param.ToJsonString(), Encoding.UTF8, "application/json");
        var task = client.PostAsync(AppConfig.SERVER_URL + path, body);
        // The reply is taken on the next frame, waiting for it there, so runs repeat frame for frame.
        yield return null;

        string text = null;
        string error = null;
        try
        {
            var response = task.Result;
            text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                error = (int)response.StatusCode + " " + text;
            }
        }
        catch (Exception e)
        {
            error = (e.InnerException ?? e).Message;
        }

        object content = null;
        if (error == null)
        {
            try
            {
                content = CollectionExtension.FromJsonString(text);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        if (error != null)
        {
            Debug.LogError("Request " + path + " failed: " + error);
            if (OnErrorResult != null)
            {
                OnErrorResult();
            }
            yield break;
        }

        T result = parseContents(content);
        if (OnResult != null)
        {
            OnResult(result);
        }
    }
}
