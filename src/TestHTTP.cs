/*
 * Sends one form POST to a fixed test URL on start and logs the reply, and repeats this whenever
 * the 2 key is pressed.
 */
using System;
using UnityEngine;

public class TestHTTP : MonoBehaviour
{
    private void Start()
    {

        string url = "http://203.0.113.80:8081/bilibiliserver/notify.php";
        WWWForm wwwForm = new WWWForm();
        // The whole JSON payload travels as a single form field named data.
        wwwForm.AddField("data", "{\"client_ip\":\"203.0.113.48\",\"extension_info\":\"extension\",\"game_id\":\"1727\",\"game_money\":\"60\",\"id\":\"28843016\",\"merchant_id\":\"579\",\"money\":\"1\",\"order_no\":\"5441795222953449\",\"order_status\":1,\"out_trade_no\":\"1544179520189\",\"pay_money\":\"1\",\"pay_time\":\"1544179589\",\"product_desc\":\"\\u5145\\u503c6\\u5143\\u83b7\\u5f9760\\u94bb\\u77f3\",\"product_name\":\"\\u94bb\\u77f3\",\"role\":\"\\u8def\\u4eba\\u7532\",\"sign\":\"SIGN_PLACEHOLDER\",\"uid\":\"100000001\",\"username\":\"sampleuser01\",\"zone_id\":\"1948\"}");//此字段可用来传数据
        // No failure callback is set, so a failed request only shows up in the log.
        HttpGetPostManager.instance.CreatHttpGetPost(url).SetWWWForm(wwwForm).SetCallbackSucceed((www) => {
            Debug.Log(www.text);
        }).StartHttpGetPost();

    }
    static Action<WWW> bl = null;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // Each press starts another request through the manager.
            Start();
        }
    }

}
