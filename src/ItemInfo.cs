/*
 * Holds the item table and plot text loaded at Awake, and saves and restores game progress. Awake
 * sets the static _instance and parses two comma-separated text assets into IteminfoDict and
 * infoDict_plot, which the GetById methods read. SaveGame builds a Save from the player, card,
 * manager, shop and stage objects through CreateSaveGo and writes it with BinaryFormatter.
 * LoadGame reads it back through LoadByBin and SetGame, which write the values into those same
 * objects. The file is Bybin.txt under the persistent data path on Android and under Resources in
 * the data path elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色信息表 以及一些方法
/// 
/// </summary>
public class ItemInfo : MonoBehaviour
{
    #region 数据   
    //道具信息字典
    public Dictionary<int, Items> IteminfoDict = new Dictionary<int, Items>();
    /// <summary>
    /// 单例
    /// </summary>
    public static ItemInfo _instance;

    public TextAsset itemInfoText;
    public TextAsset itemInfo_enemyText;
    public AudioSource ase;
    public Slider sld;
    public float Sound_intensity;
    /// <summary>
    /// Xml解析字典 key是id value是结构
    /// </summary>
    private Dictionary<int, plot> infoDict_plot = new Dictionary<int, plot>();
    public RotateCard rc;
    public CanvasManager cm;
    public GameManager gm;
    public Player pl;
    public Steor steor;
    public Guanka_UI gu;
    public GameObject Xinxi_ui;
    public GameObject Num_txt;
    #endregion

    #region 方法

    private void Awake()
    {
        //单例化
        _instance = this;
        //初始化
        InitItemInfoDict();
        Initplot();

    }

    /// <summary>
    /// Raises the itemdamage of entries 1 and 326 by one for a price. Entry i's itemdamage must be
    /// below pl.Lv, and the cost is itemdamage * 50, taken first and refunded if money goes
    /// negative. Example: with itemdamage 3, Lv 5 and money 200, it pays 150 and leaves 50. With
    /// money 100 the balance would be -50, so the 150 is put back and the short-of-gold message
    /// shows.
    /// </summary>
    public void Dicupdate(int i)
    {

        if (IteminfoDict[i].itemdamage >= pl.Lv)
        {
            Xinxi_ui.SetActive(true);
            Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "你的等级不足";
            return;
        }
        pl.money -= IteminfoDict[i].itemdamage * 50;
        if(pl.money>=0)
        {
            // Entries 1 and 326 rise together, and SetGame also restores both from one saved
            // value, so they stay equal.
            IteminfoDict[1].itemdamage+=1;
            IteminfoDict[326].itemdamage += 1;
        }  
        else
        {
            pl.money += IteminfoDict[i].itemdamage * 50;
            Xinxi_ui.SetActive(true);
            Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "金币不足";
        }

    }
    /// <summary>
    /// An argument of 0 takes the slider value as both the audio volume and the stored intensity.
    /// Any other value pushes the stored intensity back to the audio source and the slider.
    /// CreateSaveGo calls it with 0 so the saved volume matches the slider, and SetGame calls it
    /// with 1 after loading.
    /// </summary>
    public void SoundNum(int i)
    {
        if (i == 0)
        {
            Sound_intensity = ase.volume = sld.value;

        }
        else
        {
            ase.volume = Sound_intensity;
            sld.value = Sound_intensity;
        }
    }

    #region 游戏时调用,cube被点到的时候调用
    /// <summary>
    /// Returns null when the id is not in the table.
    /// </summary>
    public Items GetItemInfoById(int id)
    {
        Items item = null;
        IteminfoDict.TryGetValue(id, out item);
        return item;
    }

    public plot GetplotInfoById(int id)
    {
        plot item = null;
        infoDict_plot.TryGetValue(id, out item);
        return item;
    }

    #endregion

    /// <summary>
    /// 初始化字典的方法
    /// </summary>
    private void InitItemInfoDict()
    {
        //分割 \n
        string[] strs = itemInfoText.text.Split('\n');
        //遍历strs 读取元素
        foreach (string s in strs)
        {
            //排除第一行
            if (s == strs[0])
                continue;
            //剔除异常 ： 排除以*开头的字符串
            if (s.Length == 0 || s.Substring(0, 1) == "*")
                continue;
            //剔除异常 ： 排除\r
            if (s == "\r")
                continue;
            // 分割
            string[] infos = s.Split(',');

            // Rows reaching here exclude empty lines, lines starting with '*', a lone '\r' and any
            // line equal to the first line. The id is parsed before the try, so a non-numeric id
            // throws out of the method and out of Awake instead of being logged.
            Items item = new Items();
            //赋值
            item.id = int.Parse(infos[0]);
            // A missing column, a bad number or a duplicate id lands in the catch, which logs the
            // id and drops the row. For a duplicate, the first row stays.
            try
            {
                item.itemname = infos[1];
                item.itemtype = int.Parse(infos[2]);
                item.itemdamage = float.Parse(infos[3]);
                item.itembase = infos[4];
                item.itemmoney = infos[5];
                item.itemmagic = float.Parse(infos[6]);
                item.target = int.Parse(infos[7]);
                item.num = int.Parse(infos[8]);
                item.priority = int.Parse(infos[9]);
                // With CRLF line ends the last field keeps a trailing '\r'. int.Parse accepts
                // trailing white space, so it still parses.
                item.remove = int.Parse(infos[10]);
                //添加到字典
                IteminfoDict.Add(item.id, item);
            }
            catch
            {
                Debug.Log(item.id);
            }
        }
    }
    /// <summary>
    /// Fills infoDict_plot from the second text asset using the first two comma fields of each row;
    /// name stays unset.
    /// </summary>
    private void Initplot()
    {
        //分割 \n
        string[] strs = itemInfo_enemyText.text.Split('\n');
        //遍历strs 读取元素
        foreach (string s in strs)
        {
            // 分割
            string[] infos = s.Split(',');

            plot item = new plot();
            //赋值
            if (!int.TryParse(infos[0], out item.id))
                continue;
            // Rows whose first field is not an integer, such as a header or a blank line, were
            // skipped above. Any other row must have a second field, and an id seen twice makes
            // Add throw, since nothing here catches it. With CRLF line ends, icontent keeps the
            // trailing '\r'.
            item.icontent = infos[1];

            //添加到字典
            infoDict_plot.Add(item.id, item);
        }
    }






    /// <summary>
    /// Lists and arrays are assigned by reference, so the Save holds the live objects and
    /// serialization records them as they are at that moment.
    /// </summary>
    private Save CreateSaveGo()
    {
        //创建anemenu类
        Save save = new Save
        {
            cardspeed = rc.gm.cardplayspeed,//    变速条
            librarys = rc.librarys,//玩家卡组                                                                                   
            playXinxi = rc.playXinxi,//英雄卡组
            Gk_reward = gu.Gk_Reward,//怪卡
            pugong_damage = IteminfoDict[1].itemdamage,//卡片攻击力
            cardDeck1 = rc.cardDeck1,// 卡片卡组1
            cardDeck2 = rc.cardDeck2,// 卡片卡组2
            cardDeck3 = rc.cardDeck3,// 卡片卡组3
            cardDeck4 = rc.cardDeck4,// 卡片卡组4
            goods_id = steor.goods_id,// 道具
            money = pl.money,//角色金币   
            delnum = pl.delnum,//
            hp_max = pl.hpold_max,// 血量 
            mp_max = pl.mpold_max,// 蓝量
            State_start = pl.State_Start,// 敌方状态4
            playid = pl.id,//
            Lv = pl.Lv,// 等级
            ex = pl.ex,// 经验
            ex_max = pl.ex_max,//
            speed = pl.speed,//
            mycard_num = pl.mycard_num,// 最大能使用指定类型的卡数量
            mycardstart_num = pl.mycardstart_num ,//最大能使用的卡数量
            Gklock = gu.Gklock,// 怪卡是否解锁
            Fblock = gu.Fblock,// 副本是否解锁
            Gkcompler = gu.Gkcompler,// 怪卡是否完成
            DeckNumup = pl.DeckNumup,// 卡片最大种类
            DeckNumdown = pl.DeckNumdown,// 卡片最大数量
            layer25_num = gm.layer25_num,// 循环斗技场25层次
            layer26_num = gm.layer26_num,// 循环斗技场26层次
            layer25_play = gm.layer25_play,// 循环斗技场25层的数据
            layer26_play = gm.layer26_play// 循环斗技场26层的数据
        };
        // Reads the slider into Sound_intensity first, so the saved volume is the one shown on
        // screen.
        SoundNum(0);
        save.Sound_intensity = Sound_intensity;//总音量大小

        return save;
    }
    /// <summary>
    /// Any exception from building or writing the file is shown in the Xinxi_ui message box instead
    /// of being thrown.
    /// </summary>
    public void SaveGame()
    {
        try
        {
            //保存到 Bin 文本中
            SaveByBin();
        }
        catch (Exception e)
        {
            Xinxi_ui.SetActive(true);
            Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "存档时出错:" + e.Message;
        }
    }

    /// <summary>
    /// 读档 bool是为了判断是否从战斗场景到战斗场景的
    /// </summary>
    public void LoadGame(bool t)
    {
        // The owned counts go back to the stock first and the loaded ones are taken off below, so a
        // load without a save, or a second one, leaves the stock as it is.
        for (int a = 0; a < rc.librarys.Count; a++)
        {
            IteminfoDict[rc.librarys[a].cardid].num += rc.librarys[a].num;
        }
        //判断是否有存储文件 从文本中读取
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!File.Exists(Application.persistentDataPath + "/Bybin.txt"))//
            {
                Xinxi_ui.SetActive(true);
                Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "未发现存档！";
            }
            else
            {

                LoadByBin(t);
                if (!t)//如果不是战斗场景返回副本场景，要显示副本场景的UI
                    cm.ButtonUp(1);
            }
        }
        else
        {
            if (!File.Exists(Application.dataPath + "/Resources/Bybin.txt"))//
            {
                Xinxi_ui.SetActive(true);
                Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "未发现存档！";
            }
            else
            {

                LoadByBin(t);
                if (!t)//如果不是战斗场景返回副本场景，要显示副本场景的UI
                    cm.ButtonUp(1);
            }
        }

         
        // Runs on the library LoadByBin may have replaced, so the stock counts reflect the loaded
        // cards.
        for (int a = 0;a< rc.librarys.Count;a++)
        {
            IteminfoDict[rc.librarys[a].cardid].num -= rc.librarys[a].num;
        }

    }

    /// <summary>
    /// Writes a loaded Save into the live objects. With t true, only the library, decks, money,
    /// stage rewards, card speed and volume are restored. Levels, stats, unlock flags, arena data
    /// and goods are restored only when t is false.
    /// </summary>
    private void SetGame(Save save, bool t)
    {
        rc.librarys = save.librarys;//玩家卡组                                                                                    
        // A null deck becomes an empty list, so later code always gets a list.
        if (save.cardDeck1 == null)
            rc.cardDeck1 = new List<int>();
        else
            rc.cardDeck1 = save.cardDeck1;
        if (save.cardDeck2 == null)
            rc.cardDeck2 = new List<int>();
        else
            rc.cardDeck2 = save.cardDeck2;
        if (save.cardDeck3 == null)
            rc.cardDeck3 = new List<int>();
        else
            rc.cardDeck3 = save.cardDeck3;
        if (save.cardDeck4 == null)
            rc.cardDeck4 = new List<int>();
        else
            rc.cardDeck4 = save.cardDeck4;
 

        pl.money = save.money;//角色金币   
        if(!t)
        {
            IteminfoDict[326].itemdamage = IteminfoDict[1].itemdamage = save.pugong_damage;//卡片攻击力
            pl.DeckNumup = save.DeckNumup;//卡片最大种类
            pl.DeckNumdown = save.DeckNumdown;//卡片最大数量


            if (save.playXinxi == null)
                rc.playXinxi = new List<RotateCard.PlayDeck>();
            else
                rc.playXinxi = save.playXinxi;//英雄卡组
            pl.id = save.playid;// 角色         
            pl.delnum = save.delnum;
            pl.hpold_max = save.hp_max;// 血量 
            pl.mpold_max = save.mp_max;// 蓝量
            pl.State_Start = save.State_start;// 敌方状态4
            pl.Lv = save.Lv;// 等级
            pl.ex = save.ex;// 经验
            pl.ex_max = save.ex_max;//
            pl.speed = (int)save.speed;//
            pl.mycard_num = save.mycard_num;// 最大能使用指定类型的卡数量
            pl.mycardstart_num = save.mycardstart_num;//最大能使用的卡数量
            gm.layer25_num = save.layer25_num;// 循环斗技场25层次
            gm.layer26_num = save.layer26_num;// 循环斗技场26层次
            if (save.layer25_play == null)
                gm.layer25_play = new int[4];
            else
                gm.layer25_play = save.layer25_play;// 循环斗技场25层的数据
            if (save.layer26_play == null)
                gm.layer26_play = new int[4];
            else
                gm.layer26_play = save.layer26_play;// 循环斗技场26层的数据                                                                           

            // Copies only as many flags as both lists have. When the scene list is longer, its
            // extra entries keep their current values; when the save is longer, its extra entries
            // are ignored. The Fblock and Gkcompler blocks below follow the same rule.
            if (gu.Gklock.Count > save.Gklock.Count)//怪卡是否解锁
            {
                for (int i = 0; i < save.Gklock.Count; i++)
                {
                    gu.Gklock[i] = save.Gklock[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Gklock.Count; i++)
                {
                    gu.Gklock[i] = save.Gklock[i];
                }
            }

            if (gu.Fblock.Count > save.Fblock.Count)// 副本是否解锁
            {
                for (int i = 0; i < save.Fblock.Count; i++)
                {
                    gu.Fblock[i] = save.Fblock[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Fblock.Count; i++)
                {
                    gu.Fblock[i] = save.Fblock[i];
                }
            }
            if (gu.Gkcompler.Count > save.Gkcompler.Count)// 怪卡是否完成
            {
                for (int i = 0; i < save.Gkcompler.Count; i++)
                {
                    gu.Gkcompler[i] = save.Gkcompler[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Gkcompler.Count; i++)
                {
                    gu.Gkcompler[i] = save.Gkcompler[i];
                }
            }

            steor.goods_id = save.goods_id;// 道具
        }

        //怪卡奖励
        if (gu.Gk_Reward.Count > save.Gk_reward.Count)//这个有卡可能增加或减少所以要判断
        {
            // Here the scene has more reward entries than the save, so each saved card is looked
            // up by cardid within entry i. FirstOrDefault on a struct returns a default value
            // whose cardid is 0, which marks a card missing from the scene.
            for (int i = 0; i < save.Gk_reward.Count; i++)
            {
                for (int a = 0; a < save.Gk_reward[i].Gk_rewards.Count; a++)
                {
                    Guanka_UI.Gk_rewards gk = gu.Gk_Reward[i].Gk_rewards.Where(c => c.cardid == save.Gk_reward[i].Gk_rewards[a].cardid).FirstOrDefault();
                    if (gk.cardid!=0)
                    {                    
                            gk.num = save.Gk_reward[i].Gk_rewards[a].num;                      
                        // Gk_rewards is a struct, so gk is a copy. The updated copy must be
                        // written back at its index or the change is lost.
                        int index = gu.Gk_Reward[i].Gk_rewards.FindIndex(c => c.cardid == gk.cardid);
                        gu.Gk_Reward[i].Gk_rewards[index] = gk;
                    }
                }
            }
        }
        else
        {
            // Otherwise rewards are matched by position, entry i and slot a in both lists, and
            // only num is taken from the save.
            for (int i = 0; i < gu.Gk_Reward.Count; i++)
            {
                for (int a = 0; a < gu.Gk_Reward[i].Gk_rewards.Count; a++)
                {
                    Guanka_UI.Gk_rewards gk = gu.Gk_Reward[i].Gk_rewards[a];
                    if (gk.cardid != 0)
                    {
                        gk.num = save.Gk_reward[i].Gk_rewards[a].num;
                        gu.Gk_Reward[i].Gk_rewards[a] = gk;
                    }
                }
            }
        }       
        rc.gm.cardplayspeed = save.cardspeed;//    变速条
        // The slider shows half the speed: a saved cardspeed of 3 sets it to 1.5.
        rc.gm.sld.value = save.cardspeed/2;//变速条的值
        Sound_intensity = save.Sound_intensity;//总音量大小
        SoundNum(1);//设置大小
    }
    /// <summary>
    /// File.Create truncates any earlier file, so each save replaces the whole file.
    /// </summary>
    private void SaveByBin()
    {
        //创建anemenu类
        Save save = CreateSaveGo();
        //用二进制 数据转为2进制
        BinaryFormatter bf = new BinaryFormatter();
        //存储路径----建立目录
        FileStream file;
        if (Application.platform == RuntimePlatform.Android)
        {
            file = File.Create(Application.persistentDataPath + "/Bybin.txt");

        }
        else
        {
            file = File.Create(Application.dataPath + "/Resources/Bybin.txt");
        }

        //序列化
        bf.Serialize(file, save);
        //关闭文件
        file.Close();   
    }
    /// <summary>
    /// Opening the file is outside the try, so a failure there reaches the caller. Anything thrown
    /// while deserializing, or while SetGame applies the data, is shown as a load error.
    /// </summary>
    private void LoadByBin(bool t)
    {
        //读取2进制
        BinaryFormatter bf = new BinaryFormatter();

        FileStream file;
        if (Application.platform == RuntimePlatform.Android)
        {
            file = File.Open(Application.persistentDataPath + "/Bybin.txt", FileMode.Open);

        }
        else
        {
            file = File.Open(Application.dataPath + "/Resources/Bybin.txt", FileMode.Open);
        }
        try
        {
            //反序列化
            Save save = (Save)bf.Deserialize(file);
            // The file is closed before SetGame runs. The catch closes it again, which does
            // nothing on an already closed stream.
            file.Close();
            SetGame(save,t);
        }
        catch (Exception e)
        {
            file.Close();
            Xinxi_ui.SetActive(true);
            Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "读档时出错:" + e.Message;
        }
    }
    #endregion
}
/// <summary>
/// 道具的 类
/// </summary>
public class Items
{
    /// <summary>
    /// 道具id
    /// </summary>
    public int id;
    /// <summary>
    /// 名字
    /// </summary>
    public string itemname;
    /// <summary>
    /// 类型
    /// </summary>
    public int itemtype;
    /// <summary>
    /// 伤害值
    /// </summary>
    public float itemdamage;
    /// <summary>
    /// id
    /// </summary>
    public string itembase;
    /// <summary>
    /// 价格
    /// </summary>
    public string itemmoney;
    /// <summary>
    /// 魔法值
    /// </summary>
    public float itemmagic;
    /// <summary>
    /// 目标
    /// </summary>
    public int target;
    /// <summary>
    /// 数量
    /// </summary>
    public int num;
    /// <summary>
    /// 优先级
    /// </summary>
    public int priority;
    /// <summary>
    /// 消耗
    /// </summary>
    public int remove;
}
/// <summary>
/// Holds one row of the plot table; Initplot fills id and icontent.
/// </summary>
public class plot
{
    public int id;
    public string name;
    public string icontent;
}

[System.Serializable]
public class Gk_enemy
{

    public List<GameObject> EnemysList;
}
