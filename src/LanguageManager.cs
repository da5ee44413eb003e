/*
 * Translates UI text, keyed by its Simplified Chinese wording, into the device language. On first
 * use the LanguageConfig text asset is parsed into a TheLanguage list and then indexed by its
 * Chinese column; both results sit in static fields that every caller shares. GetWordByChinese
 * picks one column from the system language and falls back to English, while GetWordBySpecialWord
 * builds numbered skin labels. In the editor, Start rebuilds the whole table in code and writes it
 * as JSON to a fixed disk path, using the same TheLanguage and LanguageClass types that the loader
 * reads.
 */
using UnityEngine;  
using System.IO;  
using System;
using System.Collections.Generic;

/// <summary>
/// 多語言管理
/// </summary>
public class LanguageManager : MonoBehaviour
{

    /// <summary>
    /// Holds the parsed LanguageConfig asset. It is null until allWords is first read and is never
    /// cleared here, so later edits to the asset are not picked up while the process runs.
    /// </summary>
    private static TheLanguage _allWords = null;

    /// <summary>
    /// Starts as SystemLanguage.Afrikaans, the enum's zero value, which the getter treats as
    /// meaning not read yet.
    /// </summary>
    private static SystemLanguage _currentSystemLanguage;

    public static SystemLanguage currentSystemLanguage
    {
        get
        {
            // Because Afrikaans doubles as the unset marker, a device that really is set to
            // Afrikaans rereads Application.systemLanguage on every call. The answer is the same
            // each time, and GetWordByChinese then sends it to the English default branch.
            if (_currentSystemLanguage == SystemLanguage.Afrikaans)
            {
                _currentSystemLanguage = Application.systemLanguage;
            }
            return _currentSystemLanguage;
        }
    }

    /// <summary>
    /// 语言包
    /// </summary>
    private static TheLanguage allWords
    {
        get
        {
            // The first read loads and parses the whole table at once. Resources.Load returns null
            // when no asset named LanguageConfig exists under a Resources folder, and reading
            // .text on that null throws.
            if (_allWords==null)
            {
                _allWords = JsonUtility.FromJson<TheLanguage>(Resources.Load<TextAsset>("LanguageConfig").text);
                Debug.Log("语言包读取完毕！");
            }
            return _allWords;
        }
    }

    /// <summary>
    /// Maps each row's Chinese text to the full row. It is filled lazily from allWords, so the
    /// first lookup also triggers the asset load.
    /// </summary>
    private static Dictionary<string, LanguageClass> _dicAllWord;

    private static Dictionary<string,LanguageClass> dicAllWord
    {
        get
        {
            if(_dicAllWord==null)
            {
                _dicAllWord = new Dictionary<string, LanguageClass>();
                for (int i = 0; i < allWords.lisWordsClass.Count; i++)
                {
                    // Dictionary.Add throws on a repeated key, so a later row whose Chinese text
                    // was already seen is skipped and the first row wins. In the table
                    // WriteLanguageTable builds, the second 拖尾 row is dropped this way.
                    if (_dicAllWord.ContainsKey(allWords.lisWordsClass[i].Chinese))
                    { 
                        continue;
                    }
                    _dicAllWord.Add(allWords.lisWordsClass[i].Chinese, allWords.lisWordsClass[i]);
                }
            }
            return _dicAllWord;
        }
    }

    /// <summary>
    /// Finds the row by its Simplified Chinese text, then returns one column of it. For example,
    /// key 晴天 gives 맑음 on a Korean device, 晴天 on a Traditional Chinese one, and Sunny on a French
    /// one through the default branch.
    /// </summary>
    public static string GetWordByChinese(string chinese)
    {
        // Every branch below reads a field of lang, so the key must match a row's Chinese text
        // exactly, punctuation included, such as the colon in 天气: or the full-width one in 玩家编号：.
        LanguageClass lang = dicAllWord.TryGet(chinese);
        string word = string.Empty;
        // Chinese and ChineseSimplified share the Simplified column. Any language without its own
        // case, such as Japanese, gets the English text.
        switch (currentSystemLanguage)
        {           
            case SystemLanguage.ChineseSimplified://简体中文
                word = RemakeChinese(lang.Chinese);
                break;
            case SystemLanguage.Chinese://中文
                word = RemakeChinese(lang.Chinese);
                break;
            case SystemLanguage.ChineseTraditional://繁体中文
                word = RemakeChinese(lang.ChineseTraditional);
                break;
            case SystemLanguage.Korean:
                word = RemakeKoren(lang.Koren);
                break;
            case SystemLanguage.English:                
                word = RemakeEnglish(lang.English);
                break;
            default:            
                word = RemakeEnglish(lang.English);
                break;
        }
        // Every path through the switch assigns word, so the empty starting value is never what
        // gets returned.
        return word;
    }
    /// <summary>
    /// Builds the numbered skin label; only Korean reads the word from the table. Only the key 皮肤
    /// produces text; any other key returns an empty string.
    /// </summary>
    public static string GetWordBySpecialWord(string chinese, int index)
    {
        string word = string.Empty;
        // The row is looked up before the key check, but only the Korean branch uses it; there it
        // supplies 스킨 from the 皮肤 row.
        LanguageClass lang = dicAllWord.TryGet(chinese);
        if (chinese.Equals("皮肤"))
        {
            // Example for index 3: the three Chinese settings give 皮肤3, Korean 스킨3; every other
            // language gives Skin3.
            switch (currentSystemLanguage)
            {
                case SystemLanguage.ChineseSimplified://简体中文
                    word = "皮肤" + index;
                    break;
                case SystemLanguage.Chinese://中文
                    word = "皮肤" + index;
                    break;
                case SystemLanguage.ChineseTraditional://繁体中文
                    word = "皮肤" + index;
                    break;
                case SystemLanguage.Korean:
                    // Korean joins the stored word and the number as written, so index -1 gives
                    // 스킨-1 and index 12 gives 스킨12.
                    word = lang.Koren + index;
                    break;
                case SystemLanguage.English:
                    // English is built here rather than read from the table, so it differs from
                    // the Theme rows: GetWordByChinese("皮肤3") on an English device returns Theme
                    // 3, not Skin3.
                    word = "Skin" + index;
                    break;
                default:
                    word = "Skin" + index;
                    break;
            }
        }       
        return word;
    }
    /// <summary>
    /// The three Remake methods return their argument unchanged. Each column's text therefore
    /// reaches the caller exactly as stored, leading and trailing spaces included.
    /// </summary>
    private static string RemakeChinese(string chinese)
    {
        return chinese;
    }
    private static string RemakeEnglish(string chinese)
    {
        return chinese;
    }
    private static string RemakeKoren(string chinese)
    {
        return chinese;
    }
    /// <summary>
    /// The platform check runs at runtime. In player builds this code is present but never calls
    /// WriteLanguageTable.
    /// </summary>
    private void Start()
    {
      if(Application.platform == RuntimePlatform.WindowsEditor|| Application.platform == RuntimePlatform.OSXEditor)
        {
            // Start runs once, when the component is first enabled. Entering play mode in the
            // editor with this component in the scene therefore rebuilds and rewrites the file
            // each time.
            WriteLanguageTable();
        }        
    }

    /// <summary>
    /// Builds the complete translation table in code, one row per key, and serialises it with
    /// JsonUtility into the same TheLanguage shape that allWords parses. Rows are added in reading
    /// order, and that order decides which of two rows with the same key dicAllWord keeps. The
    /// output path is separate from the LanguageConfig asset the loader reads.
    /// </summary>
    private void WriteLanguageTable()
    {
        TheLanguage lang = new TheLanguage();

        // Adds 35 day rows. For example, i = 7 gives 第7天, Day 7, 7일차 and 第7天; both Chinese columns
        // are identical for these rows.
        for (int i = 1; i <= 35; i++)
        {
            lang.lisWordsClass.Add(ConvertToLanguageClass("第" + i + "天", "Day " + i, i + "일차", "第" + i + "天"));
        }

        {//天氣
            lang.lisWordsClass.Add(ConvertToLanguageClass("晴天", "Sunny","맑음","晴天"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("雨天", "Rainy", "비" ,"雨天"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("多云","Cloudy", "흐림", "多雲"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("夜晚", "Night", "밤", "夜晚"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("荷露", "Dewdrop's life", "이슬", "荷露"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("调节露珠移动灵敏度", "Adjust the motion sensitivity of dewdrop.", "이슬 이동 감도 조정.", "調節露珠移動靈敏度"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("非常感谢体验《荷露》，这是一款中国风的重力游戏；轻松的游戏风格，搭配细腻的操作手感，为大家带来不一样的全新感受。同时希望得到您宝贵的意见，我们会不断的努力，为玩家奉献最好的游戏作品！"
                , "Thank you so much for play Dewdrop's life ,This is a Chinese Style gravity game,Easy game style ,Operation sense good,It brings a new feeling to everyone,Also hope to get your valuable advice and we will continue to work hard to provide the best game for our gameplayers."
                , "<이슬> 응원해 주셔서 대단히 감사합니다. 중국풍 중력 게임으로서 가벼운 게임 스타일에 섬세한 컨트롤로 새로운 체험을 드립니다. 소중한 의견도 남겨 주시면 감사하겠으며 더 좋은 게임을 만들기 위해서 계속 노력하겠습니다!"
                ,"非常感謝體驗《荷露》，這是壹款中國風的重力遊戲；輕松的遊戲風格，搭配細膩的操作手感，為大家帶來不壹樣的全新感受。同時希望得到您寶貴的意見，我們會不斷的努力，為玩家奉獻最好的遊戲作品！"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("是否返回主界面", "Return to Homepage?", "메인 화면으로 가시겠습까?", "是否返回主界面"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("提示", "Hint", "알림", "提示"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("确定", "Yes", "확인", "確定"));
        }
        {//皮肤
            // GetWordBySpecialWord reads the Korean 스킨 from this row; its other columns are
            // reached only through GetWordByChinese.
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤", "Theme", "스킨", "皮膚"));
            // These numbered rows serve callers that pass 皮肤1 to 皮肤6 straight to GetWordByChinese.
            // GetWordBySpecialWord builds its own numbered text and does not read them.
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤1" ,"Theme 1", "스킨1", "皮膚1"));           
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤2" ,"Theme 2", "스킨2", "皮膚2"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤3" ,"Theme 3", "스킨3", "皮膚3"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤4" ,"Theme 4", "스킨4", "皮膚4"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤5" ,"Theme 5", "스킨5", "皮膚5"));                       
            lang.lisWordsClass.Add(ConvertToLanguageClass("皮肤6" ,"Theme 6", "스킨6", "皮膚6"));                       
            lang.lisWordsClass.Add(ConvertToLanguageClass("拖尾选择", "Pointer trails options", "트레일링 선택", "拖尾選擇"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("气泡拖尾","Bubble trails","거품 트레일링","氣泡拖尾"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("彩虹拖尾","Rainbow trails","무지개 트레일링","彩虹拖尾"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("前往购买","Shop", "구매하기","前往購買"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("成就获得", "Achieved", "업적으로 획득", "成就獲得"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("购买获得","Purchased","구매로 획득","購買獲得"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("购买","Buy","구매","購買"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("使用中","In use","사용중","使用中"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("默认", "Default", "기본","默認"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("已拥有","Owned","보유 중","已擁有"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("未拥有","Unowned","미보유","未擁有"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("使用", "Use", "사용", "使用"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("满","Full","가득차기","滿"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("开启","Open","오픈" ,"開啟"));
        }
        {//设置
            lang.lisWordsClass.Add(ConvertToLanguageClass("每日签到" ,"Daily Bonus","일일 출석체크","每日簽到"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("已领取","Collected", "수령됨", "已領取"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("未领取","Uncollected","미수령","未領取"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("领取", "Collect","수령","領取"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("成就","Achievements","업적","成就"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("通关", "Level Clear", "클리어", "通關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("露珠币","Dewdrop Coin","이슬","露珠幣"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("拖尾","Trails","트레일링","拖尾"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("未完成","Incomplete","미완료","未完成"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("商城","Stores","상점","商城"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("复活道具","Respawning props","부활 아이템","復活道具"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("技能延长","Extend skill's duration","스킬 연장","技能延長"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("光亮道具","Brightening props","빛 아이템","光亮道具"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("取消","Cancel","취소","取消"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("永久","Permanent","영구","永久"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("拥有","Owned","보유","擁有"));
            // A second 拖尾 row with the same text as the one earlier in this block. dicAllWord
            // keeps the earlier row, so editing only this one changes nothing at lookup.
            lang.lisWordsClass.Add(ConvertToLanguageClass("拖尾","Trails","트레일링","拖尾")); 
        }
        { //游戏界面
            lang.lisWordsClass.Add(ConvertToLanguageClass("天气:","Weather:","날씨:","天氣:"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("分数:","Score:","점수:","分數:"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完成","Complete","클리어","完成"));
            // This key already appears above. Lookups return the earlier row.
            lang.lisWordsClass.Add(ConvertToLanguageClass("未完成","Incomplete","미완료","未完成"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("游戏失败", "You fail", "실패","遊戲失敗"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("复活","Respawn","부활","復活"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("原地复活","Respawn in situ","바로부활","原地復活"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("重玩本关","Retry this level","다시 하기","重玩本關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("返回菜单","Return to Menu","메뉴로 가기","返回菜單"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("掉水里了，真糟糕..","Oops! It fell into the water..","망했다. 물에 떨어졌어요.","掉水裏了，真糟糕.."));
            lang.lisWordsClass.Add(ConvertToLanguageClass("时间不足，这也太快了吧..", "Too soon, there isn't engouh time..","시간이 부족해요. 이게 너무 빠르지 않을까요..","時間不足，這也太快了吧.."));
            lang.lisWordsClass.Add(ConvertToLanguageClass("延长20秒","Extend 20 seconds","20초 연장","延長20秒"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("蒸发掉了，这天儿也太热了..", "Too hot, it just evaporated..","증발해버렸어요. 날씨가 너무 더워요.","蒸發掉了，這天兒也太熱了.."));
            lang.lisWordsClass.Add(ConvertToLanguageClass("恢复体积","Respawn in situ","바로 부활","恢復體積"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("瓢虫袭击，小心点儿..","Watch out! Attacks from the ladybugs..","무당벌레\u00A0공격!\u00A0조심하세요~","瓢蟲襲擊，小心點兒.."));
        }

        //教程界面
        {              
            lang.lisWordsClass.Add(ConvertToLanguageClass("右上角花朵代表所收集的露珠数量，直接代表通关星级。", "The flowers on top right coner represent the number of dewdrops collected, and also stands for how well the level is cleared. ", "이슬이 수집된 후 점수가 증가하며 우측 상단에 활성화된 꽃 수량은 클리어 랭크입니다.", "右上角花朵代表所收集的露珠數量，直接代表通關星級。"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("不同的天气，露珠会有不同的状态，每天都要注意天气。","The state of dewdrop will differ from weathers, please pay attention to the daily weather.","날씨에 따라 이슬 상태가 다릅니다. 매일 날씨를 유의하셔야 합니다.","不同的天氣，露珠會有不同的狀態，每天都要註意天氣。"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("释放技能可以变成空气形态，可以用来飞到上片或下片荷叶。", "Release the skill to vaporize the dewdrop, this can help it moves to the lotus leaf at upper level.","스킬 발동하면 공기 형태로 되며 지난 연잎으로 날아갈 수 있습니다.", "釋放技能可以變成空氣形態，可以用來飛到上片或下片荷葉。"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("操作说明：平放手机用重力控制", "Instructions：lay flat your phone and use gravity to control.","컨트롤 설명: 핸드폰을 눕혀 중력으로 컨트롤 진행", "操作說明：平放手機用重力控制"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("下一步", "Next", "다음", "下壹步"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("新的荷叶", "New lotus leaf", "새로운 연잎", "新的荷葉"));            
        }

        {
            lang.lisWordsClass.Add(ConvertToLanguageClass("跳过", "Skip", "스킵", "跳過"));

            lang.lisWordsClass.Add(ConvertToLanguageClass("新天气:多云", "New weather:Cloudy", "새로운 날씨:흐림", "新天氣:多雲"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("新天气:雨天", "New weather:Rainy", "새로운 날씨:비", "新天氣:雨天"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("新天气:晴天", "New weather:Sunny", "새로운 날씨:맑음", "新天氣:晴天"));
        }
        {
            lang.lisWordsClass.Add(ConvertToLanguageClass("敬请期待","coming soon","기대해보세요","敬請期待"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("未解锁","Locked","미활성화","未解鎖"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("进入", "Enter","시작","進入"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("已使用","Used","이미 사용됐음","已使用"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("礼包", "Gift pack","패키지","禮包"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("已购买","Purchased","구입 완료","已購買"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("今日已购买","Has been purchased today","금일 구매했습니다","今日已購買"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("每日特惠礼包","$1 yuan Daily Gift pack", "일일패키지","每日特惠禮包"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("特价礼包","Gift pack1","특가패키지","特價禮包"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("超值礼包","Gift pack2","초특가패키지","超值禮包"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("夜晚模式专用道具","Special items for night mode","밤 모드 전용 아이템","夜晚模式專用道具"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("需要花费露珠币","Costs Dewdrop Coin","이슬 사용하셔야 합니다.", "需要花費露珠幣"));            
        }
        {
            lang.lisWordsClass.Add(ConvertToLanguageClass("关卡","Level","단계", "關卡"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("分享","Share","공유", "分享"));           
            lang.lisWordsClass.Add(ConvertToLanguageClass("签到获得", "Check-in rewards", "출석체크로 획득", "簽到獲得"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("礼包获得", "Gift pack rewards", "패키지로 획득", "禮包獲得"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第一关", "Perfect Clear Level 1", "1단계를 완벽하게 클리어하기.", "完美通關第壹關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第五关", "Perfect Clear Level 5", "5단계를 완벽하게 클리어하기.", "完美通關第五關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第十关", "Perfect Clear Level 10", "10단계를 완벽하게 클리어하기.", "完美通關第十關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第十五关", "Perfect Clear Level 15", "15단계를 완벽하게 클리어하기.", "完美通關第十五關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第二十关", "Perfect Clear Level 20", "20단계를 완벽하게 클리어하기.", "完美通關第二十關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第二十五关", "Perfect Clear Level 25", "25단계를 완벽하게 클리어하기.", "完美通關第二十五關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第三十关", "Perfect Clear Level 30", "30단계를 완벽하게 클리어하기.", "完美通關第三十關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("完美通关第三十五关", "Perfect Clear Level 35", "35단계를 완벽하게 클리어하기.", "完美通關第三十五關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得两个皮肤", "Get two themes", "스킨 2개 획득하기.", "獲得兩個皮膚"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得三个皮肤", "Get three themes", "스킨 3개 획득하기.", "獲得三個皮膚"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得四个皮肤", "Get four themes", "스킨 4개 획득하기.", "獲得四個皮膚"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得五个皮肤", "Get five themes", "스킨 5개 획득하기.", "獲得五個皮膚"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得彩虹拖尾", "Get Rainbow trails", "무지개 트레일링 획득하기.", "獲得彩虹拖尾"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得技能延长效果", "Get Extend skill's duration", "스킬 연장 효과 획득하기.", "獲得技能延長效果"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("使用一次复活道具", "Use one Respawning props", "부활 아이템 1번 사용하기", "使用壹次復活道具"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("使用三次复活道具", "Use three Respawning props", "부활 아이템 3번 사용하기", "使用三次復活道具"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("使用十次复活道具", "Use ten Respawning props", "부활 아이템 10번 사용하기", "使用十次復活道具"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("使用十五次复活道具", "Use fifteen Respawning props", "부활 아이템 15번 사용하기", "使用十五次復活道具"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("进行1次游戏分享", "Share the game once", "게임 공유 1회 하기", "進行1次遊戲分享"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("进行3次游戏分享", "Share the game three times", "게임 공유 3회 하기", "進行3次遊戲分享"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("进行5次游戏分享", "Share the game five times", "게임 공유 5회 하기", "進行5次遊戲分享"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("进行10次游戏分享", "Share the game ten times", "게임 공유 10회 하기", "進行10次遊戲分享"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("充值", "Recharge", "충전", "充值"));
        }
        {
            // The English text keeps its surrounding spaces in the JSON and in what
            // GetWordByChinese returns. The same holds for the trailing spaces in several rows
            // below.
            lang.lisWordsClass.Add(ConvertToLanguageClass("倒计时"," Countdown ","남은 시간","倒計時"));   
            lang.lisWordsClass.Add(ConvertToLanguageClass("左右滑动查看","Slide around to view", "좌우 드래그로 확인 가능", "左右滑動查看"));           
            lang.lisWordsClass.Add(ConvertToLanguageClass("已解锁","Unlocked","해제됨","已解鎖"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("清晨，池塘的荷叶上", "Early morning , On the lotus leaves of the pond ", "아침에 연못의 연잎 위에","清晨，池塘的荷葉上"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("凝聚出一颗颗晶莹的露珠","The dewdrop is congealing","영롱한 이슬들이 엉겼어요.","凝聚出壹顆顆晶瑩的露珠"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("一颗苏醒过来的露珠在努力的收集并且走向终点", "One dewdrop that is waking up is collecting hard and towards the end ", "깨어난 구슬 한 방울이 열심히 수집하여 종점으로 향하고 있어요.", "壹顆蘇醒過來的露珠在努力的收集並且走向終點"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("奖励:","Awards:", "보상:", "獎勵:"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("看视频奖励X2", "Video awards x2", "동영상 감상하면 보상X2", "看視頻獎勵X2"));            
            lang.lisWordsClass.Add(ConvertToLanguageClass("看视频可以免费复活"," Watch video get resurrected ","동영상 감상하면 무료로 부활 가능", "看視頻可以免費復活"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("观看", "Watch", "보기", "觀看"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("免费复活", "Free Resurrection", "무료 부활", "免費復活"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("网络连接失败，请检查网络","Network Connection Error,Please check." ,"네트워크 연결 실패. 네트워크 상태 체크 부탁 드립니다." , "網絡連接失敗，請檢查網絡"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("每天前两次分享可以免费领取复活道具","You can get free resurrection props twice a day by sharing.","매일 첫 두번 공유 시 부활 아이템 무료로 수령 가능", "每天前兩次分享可以免費領取復活道具"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("获得奖励","Receive award","보상 획득", "獲得獎勵"));
        }

        {
            lang.lisWordsClass.Add(ConvertToLanguageClass("本机登录","Local login","로그인","本機登錄"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("微信登录","Wechat login","위챗 로그인","微信登錄"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("退出登录","Log out","로그아웃","退出登錄"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("玩家编号：","Player Number：","유저 번호：","玩家編號："));
            lang.lisWordsClass.Add(ConvertToLanguageClass("隐藏关","Secret Stage","숨은 단계","隱藏關"));
            lang.lisWordsClass.Add(ConvertToLanguageClass("此次复活消耗：","This resurrection will consume：","이번 부활 소모：","此次複活消耗："));
            lang.lisWordsClass.Add(ConvertToLanguageClass("分享成功后请点击返回游戏，否则将无法获得奖励和累积成就","Please click return to game after share success , Otherwise you will not get award and achievement","공유 성공 후 '뒤로' 터치하세요. 아니면 보상 및 누적 업적 획득할 수 없을 겁니다","分享成功後請點擊返回遊戲，否則將無法獲得獎勵和累積成就"));

            lang.lisWordsClass.Add(ConvertToLanguageClass("给大家带来一款非常棒的中国风重力游戏。", "Bring a wonderful Chinese Style gravity game to everyone.","여러분께 아주 짱인 중국풍 중력 게임을 드립니다.","給大家帶來壹款非常棒的中國風重力遊戲。"));
        }
        // Deleting first makes the append produce a fresh file instead of adding a second JSON
        // object after the old one. The folder is made first, as Delete throws without it.
        Directory.CreateDirectory("D://Workspace/helu-language");
        File.Delete("D://Workspace/helu-language/语言包.txt");
        // ToJson is called without pretty printing, so the file holds one line of JSON containing
        // a single lisWordsClass array.
        File.AppendAllText("D://Workspace/helu-language/语言包.txt", JsonUtility.ToJson(lang));  

    }

    /// <summary>
    /// Fills the fields by position, so swapping two arguments at a call site puts text in the
    /// wrong column without any error. For example, the fourth argument is what Traditional Chinese
    /// devices see.
    /// </summary>
    private LanguageClass ConvertToLanguageClass(string Chinese, string English,string Koren, string ChineseTraditional)
    {
        LanguageClass lang = new LanguageClass
        {
            Chinese = Chinese,
            English = English,
            Koren = Koren,
            ChineseTraditional = ChineseTraditional
        };
        return lang;
    }
}


/// <summary>
/// Root object of the JSON. JsonUtility matches the field name lisWordsClass, so renaming that
/// field breaks reading JSON written under the old name.
/// </summary>
[System.Serializable]
public class TheLanguage
{
    /// <summary>
    /// Initialised so WriteLanguageTable can add rows to a new instance without extra setup.
    /// </summary>
    public List<LanguageClass> lisWordsClass = new List<LanguageClass>();
}

/// <summary>
/// One row of the table. The four field names are the JSON keys, and Chinese also serves as the
/// lookup key in dicAllWord.
/// </summary>
[System.Serializable]
public class LanguageClass
{
    public string Chinese;
    public string English;
    public string Koren;
    public string ChineseTraditional;
}
