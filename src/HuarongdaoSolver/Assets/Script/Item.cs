using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public MoveController.ItemType size;
    /// <summary>
    /// "cao":曹操 "guan":关羽 "zhang":张飞 "zhao":赵子龙 "huang":黄忠 "ma":马超 "bing":兵  "zu":卒  "zubing":兵卒 "1x1":方块
    /// </summary>
    public string type;
    
}
