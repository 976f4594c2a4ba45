/*
 * Plays an animated GIF on this object's RawImage. Start reads the .gif named after the image's
 * current texture from the Image/Enemy folder under the data path and passes the bytes to UniGif's
 * decoding coroutine. LoadGifHandler receives the frames and sets index to 0, and Update waits for
 * that before it swaps frames every 0.1 seconds.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class Gif : MonoBehaviour
{
    private RawImage image;
 
    /// <summary>
    /// -1 means the frames have not arrived yet, so Update does nothing until LoadGifHandler sets
    /// it.
    /// </summary>
    private int index = -1;
 
    private List<UniGif.GifTexture> textureList;

    private float timer;
 
    // Use this for initialization
    void Start()
    {
        //获取显示gitf图片的Image
       image = GetComponent<RawImage>();
        //获取FileStream对象
        Stream stream = new FileStream(Application.dataPath +"/Image/Enemy/"+ image.texture.name + ".gif", FileMode.Open, FileAccess.Read);
        //初始化byte数组，将Gif图片读取进来
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, (int)stream.Length);
        stream.Close();
        //携程加载Gif图片，传递returnAction回调LoadGifHandler，指定滤波器模式和缠绕模式
        StartCoroutine(UniGif.GetTextureListCoroutine(bytes,
            LoadGifHandler,
            FilterMode.Bilinear,
            TextureWrapMode.Clamp,
            false)); 
    }


    //加载Gif回调  参数分别为：texture列表  图片数量  宽度 高度
    private void LoadGifHandler(List<UniGif.GifTexture> list, int count, int width, int height)
    {
        textureList = list;
        index = 0;
    }
 
    void Update()
    {
        if (index == -1)
            return;
 
        //距离上一帧过去多少时间
        timer += Time.deltaTime;
 
        if (timer >= 0.1f)
        {
            timer = 0;
            //改变RawImage的texture来切换Gif图片
            image.texture = textureList[index++].m_texture2d;
            if (index >= textureList.Count)
            {
                index = 0;
            }
        }
    }
}
