/*
 * Holds the game's shared state in static fields and keeps it in step with PlayerPrefs. Per-gun
 * values sit in parallel 14-entry arrays indexed by the GunType ordinal, and QiangMing supplies
 * each gun's key stem. When a Data component wakes, initData loads each saved value, or on first
 * run seeds the store from the field initializers. After that, the static save methods each write
 * one key, update the matching field and flush with Save. GouMai charges coins for a purchase
 * through BaoCunJinbiShu.
 */
using System;
using UnityEngine;

/*********************************************入口数据***********************************/
// 数据处理入库
public class Data : MonoBehaviour
{
    // 枚举类型：有几枚枪
    public enum GunType
    {
        /// <summary>
        /// Member order matters: each per-gun array is indexed by (int)GunType, so AK47 is 0 and
        /// NULL is 13, and the 14 entries of QiangMing, DanHeShangXian and the others line up with
        /// these members.
        /// </summary>
        AK47,
        M4A1,
        M3,
        MP5,
        M249,
        MAC10,
        P90,
        SG552,
        Aug,
        SnipeRifle1,
        SnipeRifle2,
        Grenade,
        Pistol,
        NULL,
        
    }

    public enum Mode    // 游戏模式
    {
        Level,
        Custom
    }
    public static Vector2 AnXiaDian;
    public static Vector2 TaiQiDian;
    /// <summary>
    /// Derived from FangYu and never stored; BaoCunFangYuLi and initData compute it as 1 / (FangYu
    /// * 0.0001 + 1), with a floor of 0.3.
    /// </summary>
    public static float FangYuLv;

    public static bool ShenyinKai = true;
    public static bool YinyueKai = true;
    public enum GState
    {
        GAME_NONE,
        GAME_PLAY,
        GAME_MENU,
        GAME_SELECTWEAPON,
        GAME_SETTING,
        GAME_SHOP,
        GAME_OVER,
        GAME_STORE,
        GAME_MAP,
        GAME_PAUSE,
        GAME_EXIT,
        GAME_SELECTMAP
    }

    public static GState YouxiZhuangTai = GState.GAME_MENU;
    /// <summary>
    /// Each name is also the PlayerPrefs key stem for its gun: the bare name stores the capacity,
    /// name + "G" the ammo count and name + "A" the owned flag, so entries must stay unique for the
    /// keys not to collide.
    /// </summary>
    public static string[] QiangMing = { "AK47", "M4A1", "M3", "MP5", "M249", "MAC10", "P90", "SG552", "Aug", "JUJI11", "JUJI21", "BOMB", "DESERTEAGLE", "NULL" };
    public static int ShengliShu = 0;  // 胜利局数
    public static int[] DanHeShangXian = { 20, 999, 20, 20, 20, 20, 20, 20, 20, 999, 20, 5, 999, 0 };  // 弹盒上限
    /// <summary>
    /// Starts as 14 zeros, so a first run writes 0 under every name + "G" key; later runs load the
    /// saved counts.
    /// </summary>
    public static int[] QiangZiDan = new int[14];  // 云仓库
    public static int[] YiheZidanShu = { 30, 30, 15, 30, 30, 30, 30, 30, 30, 15, 15, 5, 15, 0 };  // 弹盒中子弹数
    public static float[] QiangShaShangLi = { 100, 100, 1000, 100, 100, 100, 100, 100, 100, 1000, 1000, 1000, 150,0};   // 枪杀伤力数组
   
    public static int[] ZidanJiage = { 100, 0, 100, 100, 100, 100, 100, 100, 100, 100, 100, 400, 50, 0 };      // 子弹价格数组
    public static int[] QiangJiage = { 13000, 12000, 12000, 12000, 12000, 10000, 10000, 10000, 10000, 15000, 15000, 1000, 1000, 0 };  // 枪价格数组
    public static bool[] YiYouQiang = { false, true, false, false, false, false, false, false, false, true, false, true, true, true }; // 枪是否拥有

    public static int[] SheSuPinJi = { 5, 5, 3, 5, 5, 5, 5, 5, 5, 3, 3, 0, 0, 0 };    // 射速频急    用于商店界面
    public static int[] ShangHaiPinJi = { 3, 3, 5, 3, 2, 3, 3, 2, 2, 5, 5, 0, 0, 0 }; // 伤害频急    用于商店界面
    
    /// <summary>
    /// 2000 is only the value a first run stores under coinCount; change coins through
    /// BaoCunJinbiShu so the stored value keeps up.
    /// </summary>
    public static int JinBiShu = 2000;       // 金币数
    public static int FangYu = 0;     // 防御力
    public static float DiRenZhiLi = 1f;  // 敌人智力
    public static int ShiYongQiang = (int)GunType.SnipeRifle1;      // 当前用的的枪
    public static int DangQianJiQiang = (int)GunType.M4A1;   // 当前用的的机枪
    public static int DangQianJuJiQiang = (int)GunType.SnipeRifle1;       //当前用的的狙击枪 
    public static float LingMinDu = 0.5f; //灵敏度
    public static Mode MoShi = Mode.Level;    // 当前游戏模式   关卡模式
    /// <summary>
    /// These initializers last only until Awake: initData reloads all four from GuanKaMoShi1..4,
    /// using 1 when a key is missing.
    /// </summary>
    public static int GuanKaMoShi_DiTu1 = 4;    //地图1当前可玩关卡
    public static int GuanKaMoShi_DiTu2 = 1;    //
    public static int GuanKaMoShi_DiTu3 = 3;
    public static int GuanKaMoShi_DiTu4 = 1;
    public static int DiTu1FenShu = 0;  // 地图1分数
    public static int DiTu2FenShu = 0;
    public static int DiTu3FenShu = 0;
    public static int DiTu4FenShu = 0;
    public static int JiShaShu = 0;     // 杀敌数

    public static float RenWuXianShi = 180f;
    public static int RenWuJiShaShu = 0;

    public static int ZiDingYiMoShi_DiRenShu = 2;     // 自定义模式地人数   
    public static int CurMapIndex = 1;       // 当前地图：1~4    
    public static float ShiJiao = 30f;
    public static float ZuiXiaoShiJiao = 5f;
    public static float ZuiDaShiJiao = 50f;
    public static int YaoXiangJiage = 100;
    public static int YaoXiangShu = 5;
    public static bool QuGuangGao = false;
    public static int PinjiaShu = 0;     // 评价数
    public static int descCount = 0;

    public static int KillCount = 0;      //杀敌总数

    public static int HeadShotCount = 0;      //爆头数

    public static int SheJiShu = 1;      //射击数

    public static int SheZhongShu = 0;      //射中数

    public static int RewardCoins = 0;      //获得的金币数

    public static int RewardScores = 0;     //获得的分数

    public static int ZongShaRenShu = 0;

    public static int CustomWaveShu = 0;

    public static int CustomWaveJiShaShu = 0;

    /// <summary>
    /// The statics hold saved values only once a Data instance has woken; before that they keep
    /// their initializers.
    /// </summary>
    private void Awake()
    {
        initData();
    }


    // 增加胜利局数
    public static void ZengJiaShengLiShu()
    {
        ShengliShu++;
        PlayerPrefs.SetInt("winStr", ShengliShu);
        PlayerPrefs.Save();
    }

    // 保存金币数
    public static void BaoCunJinbiShu(int cc)
    {
        // Like the other save methods, this writes the key, mirrors the value into the static
        // field and calls Save so the change reaches disk at once.
        PlayerPrefs.SetInt("coinCount", cc);
        JinBiShu = cc;
        PlayerPrefs.Save();
    }


    // 保存弹盒上限
    public static void BaoCunZiDanJia(int gunIndex, int gb)
    {
        // gunIndex must be a valid GunType index, because the QiangMing name it selects is the key
        // initData reads back.
        PlayerPrefs.SetInt(QiangMing[gunIndex], gb);
        DanHeShangXian[gunIndex] = gb;
        PlayerPrefs.Save();
    }

    // 保存子弹数
    public static void BaoCunZiDan()
    {
        // Only the entry for ShiYongQiang is written, so a change to another gun's ammo is stored
        // only after that gun becomes ShiYongQiang and this runs again.
        PlayerPrefs.SetInt(QiangMing[ShiYongQiang] + "G", QiangZiDan[ShiYongQiang]);
        PlayerPrefs.Save();
    }

    // 保存药箱数
    public static void BaoCunYaoXiang(int mm)
    {
        PlayerPrefs.SetInt("medical", mm);
        YaoXiangShu = mm;
        PlayerPrefs.Save();
    }

    // 保存防御等级
    public static void BaoCunFangYuLi(int dp)
    {
        PlayerPrefs.SetInt("defensePower", dp);
        FangYu = dp;
        // Example: dp = 0 gives 1, dp = 10000 gives 1 / 2 = 0.5, and dp = 30000 gives 0.25, which
        // the floor raises to 0.3; the floor applies from about 23,334 upward.
        FangYuLv = 1f / (dp * 0.0001f + 1f);
        if (FangYuLv <= 0.3f)
        {
            FangYuLv = 0.3f;
        }

        PlayerPrefs.Save();
    }

    // 保存敌人智力
    public static void BaoCunDiRenZhiLi(float ti)
    {
        PlayerPrefs.SetFloat("terroristsIntelligent", ti);
        DiRenZhiLi = ti;
        PlayerPrefs.Save();
    }

    // 保存当前机枪
    public static void BaoCunDangQianJiQiang(int sg)
    {
        PlayerPrefs.SetInt("curSelectedJiQiang", sg);
        DangQianJiQiang = sg;
        PlayerPrefs.Save();
    }
    // 保存当前狙击枪
    public static void BaoCunDangQianJujiQiang(int sa)
    {
        PlayerPrefs.SetInt("curSelectedAWP", sa);
        DangQianJuJiQiang = sa;
        PlayerPrefs.Save();
    }

    // 保存灵敏度
    public static void BaoCunLingMinDu(float sv)
    {
        PlayerPrefs.SetFloat("sensitivityValue", sv);
        LingMinDu = sv;
        PlayerPrefs.Save();
    }

    // 保存枪是否已有
    public static void BaoCunYiyouQiang(int index, bool gb)
    {
        // Stored as a string through SetBool, which matches how initData reads the flag back with
        // GetBool.
        SetBool(QiangMing[index] + "A", gb);
        YiYouQiang[index] = gb;
        PlayerPrefs.Save();
    }

    public void initData()
    {
        // 1.弹盒上限
        for (int i = 0; i < DanHeShangXian.Length; i++)
        {
            // Each section here follows one pattern: a missing key is seeded from the field's
            // current value, while an existing key overwrites the field. QiangMing must be at
            // least as long as every array looped over.
            if (!PlayerPrefs.HasKey(QiangMing[i]))
            {
                PlayerPrefs.SetInt(QiangMing[i], DanHeShangXian[i]);

            }
            else
            {
                DanHeShangXian[i] = PlayerPrefs.GetInt(QiangMing[i]);
            }
        }
      
          
        // 程序启动2.枪子弹数
        for (int i = 0; i < QiangZiDan.Length; i++)
        {
            if (!PlayerPrefs.HasKey(QiangMing[i] + "G"))
            {
                PlayerPrefs.SetInt(QiangMing[i] + "G", QiangZiDan[i]);

            }
            else
            {
                QiangZiDan[i] = PlayerPrefs.GetInt(QiangMing[i] + "G");
            }
        }
       // 3.枪是否拥有
       for (int i = 0; i < YiYouQiang.Length; i++)
        {
            if (!PlayerPrefs.HasKey(QiangMing[i] + "A"))
            {
                SetBool(QiangMing[i] + "A", YiYouQiang[i]);

            }
            else
            {
                YiYouQiang[i] = GetBool(QiangMing[i] + "A");
            }
        }
        // 4.金币数
        if (!PlayerPrefs.HasKey("coinCount"))
        {
            PlayerPrefs.SetInt("coinCount", JinBiShu);
        }
        else
        {
            JinBiShu = PlayerPrefs.GetInt("coinCount");
        }

        // 5.防御力
        if (!PlayerPrefs.HasKey("defensePower"))
        {
            PlayerPrefs.SetInt("defensePower", FangYu);
        }
        else
        {
            FangYu = PlayerPrefs.GetInt("defensePower");
        }

        // Recomputed from the loaded FangYu with the same formula and 0.3 floor as BaoCunFangYuLi,
        // because FangYuLv itself is not saved.
        FangYuLv = 1f / (FangYu*0.0001f + 1f);

        if (FangYuLv <= 0.3f)
        {
            FangYuLv = 0.3f;
        }
        // 6.敌人智力
        if (!PlayerPrefs.HasKey("terroristsIntelligent"))
        {
            PlayerPrefs.SetFloat("terroristsIntelligent", DiRenZhiLi);
        }
        else
        {
            DiRenZhiLi = PlayerPrefs.GetFloat("terroristsIntelligent");
        }

        // 7.当前机枪
        if (!PlayerPrefs.HasKey("curSelectedJiQiang"))
        {
            PlayerPrefs.SetInt("curSelectedJiQiang", DangQianJiQiang);

        }
        else
        {
            DangQianJiQiang = PlayerPrefs.GetInt("curSelectedJiQiang");
        }

        // 8.当前狙击枪
        if (!PlayerPrefs.HasKey("curSelectedAWP"))
        {
            PlayerPrefs.SetInt("curSelectedAWP", DangQianJuJiQiang);

        }
        else
        {
            DangQianJuJiQiang = PlayerPrefs.GetInt("curSelectedAWP");
        }
        // The pistol is always the gun in use after start, whatever was saved.
        ShiYongQiang = (int)GunType.Pistol;

        // 10.灵敏度
        if (!PlayerPrefs.HasKey("sensitivityValue"))
        {
            PlayerPrefs.SetFloat("sensitivityValue", LingMinDu);

        }
        else
        {
            LingMinDu = PlayerPrefs.GetFloat("sensitivityValue");
        }

        // 10.药箱数
        if (!PlayerPrefs.HasKey("medical"))
        {
            PlayerPrefs.SetInt("medical", YaoXiangShu);

        }
        else
        {
            YaoXiangShu = PlayerPrefs.GetInt("medical");
        }


        // 12.自定义模式地人数
        if (!PlayerPrefs.HasKey("GCountCustomMode"))
        {

            PlayerPrefs.SetInt("GCountCustomMode", ZiDingYiMoShi_DiRenShu);
        }
        else
        {
            ZiDingYiMoShi_DiRenShu = PlayerPrefs.GetInt("GCountCustomMode");
        }


        // 13.去广告
        if (!PlayerPrefs.HasKey("bRemoveAds"))
        {
            // Written as a string, so it must be read with GetBool and not GetInt.
            SetBool("bRemoveAds", QuGuangGao);
        }
        else
        {
            QuGuangGao = GetBool("bRemoveAds");
        }

        // 14.评价数
        if (!PlayerPrefs.HasKey("rateCount"))
        {
            PlayerPrefs.SetInt("rateCount", PinjiaShu);
        }
        else
        {
            PinjiaShu = PlayerPrefs.GetInt("rateCount");
        }

        // 15.描述数
        if (!PlayerPrefs.HasKey("descCount"))
        {
            PlayerPrefs.SetInt("descCount", descCount);
        }
        else
        {
            descCount = PlayerPrefs.GetInt("descCount");
        }

        // These reads pass a default instead of checking HasKey, so nothing is written for a
        // missing key; a fresh install gets 0 wins, level 1 on each map, zero scores and zero
        // total kills.
        ShengliShu = PlayerPrefs.GetInt("winStr", 0);
        GuanKaMoShi_DiTu1 = PlayerPrefs.GetInt("GuanKaMoShi" + 1, 1);
        GuanKaMoShi_DiTu2 = PlayerPrefs.GetInt("GuanKaMoShi" + 2, 1);
        GuanKaMoShi_DiTu3 = PlayerPrefs.GetInt("GuanKaMoShi" + 3, 1);
        GuanKaMoShi_DiTu4 = PlayerPrefs.GetInt("GuanKaMoShi" + 4, 1);
        DiTu1FenShu = PlayerPrefs.GetInt("scoreStr" + 1, 0);
        DiTu2FenShu = PlayerPrefs.GetInt("scoreStr" + 2, 0);
        DiTu3FenShu = PlayerPrefs.GetInt("scoreStr" + 3, 0);
        DiTu4FenShu = PlayerPrefs.GetInt("scoreStr" + 4, 0);

        ZongShaRenShu = PlayerPrefs.GetInt("totalKillCountStr", 0);

        PlayerPrefs.Save();
    }

    // 为了处理IOS不能保存bool值的问题，所以这里自定义转为string
    public static void SetBool(string key, bool value)
    {
        // 使用的是写入字符串，但是用bool占位
        PlayerPrefs.SetString(key, value ? "true" : "false");
    }

    // 读字符串，但是用bool占位
    public static bool GetBool(string key)
    {
        // A missing key yields false because the fallback string is not "true", and any text other
        // than exactly "true" also counts as false.
        return PlayerPrefs.GetString(key) == "true";
    }

    // 保存地人数(自定义地人数)
    public static void BaoCunDiRenShu(int gc)
    {
        PlayerPrefs.SetInt("GCountCustomMode", gc);
        ZiDingYiMoShi_DiRenShu = gc;
        PlayerPrefs.Save();
    }

    // 保存评价数
    public static void BaoCunPinjiaShu(int rc)
    {
        PlayerPrefs.SetInt("rateCount", rc);
        PinjiaShu = rc;
        PlayerPrefs.Save();
    }

    // 保存描述数
    public static void saveDescCount(int dc)
    {
        PlayerPrefs.SetInt("descCount", dc);
        descCount = dc;
        PlayerPrefs.Save();
    }
    

    // 最终购买价格
    public static int GouMai(string countStr, int iPrice)
    {
        try
        {
            // int.Parse throws on null, non-numeric or out-of-range text, and the catch turns each
            // of these into the "Please Input Number!" message and a return of 0.
            int buyCount = int.Parse(countStr);
            if (buyCount <= 0)
            {
                Messenger<string>.Broadcast("showMsg", "Please input greater than 0");
                return 0;
            }
            // Example: countStr "3" with iPrice 100 and JinBiShu 2000 costs 300, leaving 1700
            // coins and returning 3; a cost above the balance leaves the coins untouched.
            int curPrice = buyCount * iPrice;
            if (curPrice <= JinBiShu)
            {

                BaoCunJinbiShu(JinBiShu - curPrice);
                return buyCount;
            }
            else
            {
                Messenger<string>.Broadcast("showMsg", "There is not enough coins.");
            }
        }
        catch (Exception)
        {
            Messenger<string>.Broadcast("showMsg", "Please Input Number!");
        }

        // A return of 0 means no coins were spent; a positive return is the count that was paid
        // for.
        return 0;
    }

    // 保存分数
    public static void BaoCunFenShu(int map, int score)
    {
        // The score is added to a running total rather than replacing it; a CurMapIndex outside
        // 1..4 matches no case, so only Save runs.
        switch (CurMapIndex)
        {
            case 1:
                DiTu1FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu1FenShu);
                break;
            case 2:
                DiTu2FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu2FenShu);
                break;
            case 3:
                DiTu3FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu3FenShu);
                break;
            case 4:
                DiTu4FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu4FenShu);
                break;
        }
        PlayerPrefs.Save();
    }

    // 保存地图进度
    public static void BaoCunDiTuJinDu(int map, int level)
    {
        // Only PlayerPrefs is written here; the GuanKaMoShi_DiTu fields pick up the new level on
        // the next initData.
        PlayerPrefs.SetInt("GuanKaMoShi" + map, level);
        PlayerPrefs.Save();
    }

    // 增加总击杀书
    public static void ZengJiaZongJiShaShu(int tkc)
    {
        // The new total goes under totalKillCountStr, the key initData loads at start.
        ZongShaRenShu += tkc;
        PlayerPrefs.SetInt("totalKillCountStr", ZongShaRenShu);
        PlayerPrefs.Save();
    }
}
