/*
 * Wraps one Unity WWW request that starts in the constructor; callers poll getState and read the
 * response text once the request is done.
 */
using UnityEngine;

public class HttpObject {

    private WWW resource;

    public HttpObject(string url)
    {

        resource = new WWW(url);

    }

    public bool getState()
    {
        return resource.isDone;
    }

    public string getText()
    {
        if (getState())
        {
            return resource.text;
        }
        else
        {
            return string.Empty;
        }

    }



}
