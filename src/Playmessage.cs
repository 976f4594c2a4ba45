/*
 * Fills a panel with the player's money, level, experience, item 1's damage, a price worth 50
 * times that damage, and the next costs of the two deck upgrades. DeckNum charges for an upgrade,
 * saves the game and redraws the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Playmessage : MonoBehaviour
{
    public Text damage_txt;
    public Text money_txt;
    public Text moneyplay_txt;
    public Text ex_txt;
    public Text lv_txt;
    public Text DeckNumUp_txt;
    public Text DeckNumDown_txt;
    public Player player;
    Items iteminfo;
    void Start()
    {
        SetId();
    }

    public void SetId()
    {
        moneyplay_txt.text = player.money.ToString();
        lv_txt.text = "Lv." + player.Lv.ToString();
        ex_txt.text = player.ex.ToString() + "/" + player.ex_max.ToString();
        iteminfo = ItemInfo._instance.GetItemInfoById(1);
        if (iteminfo == null)
        {
            return;
        }
        damage_txt.text = iteminfo.itemdamage.ToString();
        money_txt.text = (ItemInfo._instance.IteminfoDict[1].itemdamage * 50).ToString();
        // Each upgrade costs 100 times its next level, so with DeckNumup at 2 the next one costs
        // 300.
        DeckNumUp_txt.text = ((player.DeckNumup + 1) * 100).ToString();
        DeckNumDown_txt.text = ((player.DeckNumdown + 1) * 100).ToString();
    }
    /// <summary>
    /// A negative argument buys the DeckNumdown upgrade, and zero or any positive value buys
    /// DeckNumup. If money would drop below zero, the charge is refunded, a message is shown and
    /// nothing else changes.
    /// </summary>
    public void DeckNum(int up)
    {
        if (up<0)
        {
            player.money -= (player.DeckNumdown + 1) * 100;
            if (player.money<0)
            {
                player.money += (player.DeckNumdown + 1) * 100;
                Xinxi_ui._instance.gameObject.SetActive(true);
                Xinxi_ui._instance.text.text = "金币不足。";
                return;
            }
            player.DeckNumdown++;
            ItemInfo._instance.SaveGame();
            SetId();
        }
        else
        {
            player.money -= (player.DeckNumup + 1) * 100;
            if (player.money < 0)
            {
                player.money += (player.DeckNumup + 1) * 100;
                Xinxi_ui._instance.gameObject.SetActive(true);
                Xinxi_ui._instance.text.text = "金币不足。";
                return;
            }
            player.DeckNumup++;
            ItemInfo._instance.SaveGame();
            SetId();
        }
    }
}
