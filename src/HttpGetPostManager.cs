/*
 * Singleton, built when the class is first used, that owns a pool of HttpGetPost objects and hands
 * out one per request with its URL already set.
 */
using UnityEngine;
public sealed class HttpGetPostManager
{
    Pool pool;
    private static readonly HttpGetPostManager _instance = new HttpGetPostManager();

    HttpGetPostManager() {

        GameObject prefabHttpGetPost = new GameObject("HttpGetPost");
        prefabHttpGetPost.AddComponent<HttpGetPost>();
        pool = PoolManager.instance.CreatPool(prefabHttpGetPost, true, null, -1);
        // Hands the template object itself to the pool through RestoreOneGo.
        pool.RestoreOneGo(prefabHttpGetPost);
    }

    public static HttpGetPostManager instance => _instance;

    public HttpGetPost CreatHttpGetPost(string url)
    {
        // Callers must still add any options and then call StartHttpGetPost.
        GameObject go = pool.GetOneGo();
        HttpGetPost httpGetPost = go.GetComponent<HttpGetPost>();
        httpGetPost.SetUrl(url);
        return httpGetPost;
    }

}
