/*
 * Handles the buttons for more apps, another app, rating and sharing. The link buttons open a
 * store page. On iOS they use Application.OpenURL with an itms-apps address built from iosAppId.
 * On Android they build an android.content.Intent with ACTION_VIEW and a parsed Uri through
 * Unity's Java bridge, and start it from UnityPlayer.currentActivity. Sharing runs as a coroutine
 * that captures the screen to screenshot.png and, on Android, sends it through a chooser.
 * isProcessing blocks repeat shares until OnApplicationFocus reports that focus has returned.
 */
using UnityEngine;
using System.Collections;
using System.IO;

//分享和评分系统

    public class ShareRateCS : MonoBehaviour
    {
        //防止重复点击
        private bool isProcessing = false;
        //判断是否被激活
        private bool isFocus = false;
        //AppSTore中应用的id(不同应用的id不同，id是唯一的)
        private string iosAppId = "YOUR_IOS_APP_ID";
        //iOS的分享标题
        private string iosShareTitle = "分享的标题29分";
        //iOS的分享内容
        private string iosShareLink = "http://www.baidu.com";
        //其他的包名
        private string androidPackageNameOther = "com.example.doublerunner";
        //Android的包名（专门为安卓评论和分享设置的，唯一ID 包名不同应用不同）
        private string androidPackageName = "com.example.stickhero";
        //Android的分享标题
        private string androidShareTitle = "Jump Up";
        //Android的分享内容
        private string androidShareText = "Jump Up";
    //我的应用的地址
    private string googlePlayAPPS = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";

    void Start()
    {

    }

    void Update()
    {

    }

    //FB More Button
    public void OnMoreButtonClick()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            //创建android.content.Intent类的对象
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            // Java methods are called by name through the bridge. setAction and setData return the
            // Intent itself, which is why the result type is AndroidJavaObject, and that result is
            // discarded.
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            //类中的方法名都是固定的 setAction 和 ACTION_VIEW 方法名
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
            // Uri.parse turns the page string into the android.net.Uri that setData expects.
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            //parse 方法的的参数是 URI协议
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", googlePlayAPPS);
            intentObject.Call<AndroidJavaObject>("setData", uriObject);
            //获得安卓的设备context环境 
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // startActivity on the running activity hands the view intent to whichever app handles
            // the address, such as a browser or the store app.
            AndroidJavaObject currentActivity = unity.
           GetStatic<AndroidJavaObject>("currentActivity");
            //调用安卓的界面启动方法 来启动打开网页链接
            currentActivity.Call("startActivity", intentObject);
        }
    }

    //FB Button
    public void OnOtherButtonClick()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string url = "itms-apps://itunes.apple.com/app/id" + iosAppId;
            //使用苹果的跳转应用网页方式 itms-apps 在苹果商店app和本质原页共同打开
            Application.OpenURL(url);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            //创建android.content.Intent类的对象
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            //类中的方法名都是固定的 setAction 和 ACTION_VIEW 方法名
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.
            GetStatic<string>("ACTION_VIEW"));
            // Same steps as the more-apps button, but the Uri is the store details page for
            // androidPackageNameOther.
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            //parse 方法的的参数是 URI协议
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "https://play.google.com/store/apps/details?id=" + androidPackageNameOther);
            //方法名固定，将网页协议 放入设置数据的跳转方法中 当然intentClass只能是 android.content.Intent类型对象
            intentObject.Call<AndroidJavaObject>("setData", uriObject);
            //获得安卓的设备context环境 
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.
           GetStatic<AndroidJavaObject>("currentActivity");
            //调用安卓的界面启动方法 来启动打开网页链接
            currentActivity.Call("startActivity", intentObject);
        }
    }

    //Rate Button
    public void OnRateButtonClick()
    {
        // Rating opens the same iOS page as the other-app button, since both use iosAppId.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string url = "itms-apps://itunes.apple.com/app/id" + iosAppId;
            //使用苹果的跳转应用网页方式 itms-apps 在苹果商店app和本质原页共同打开
            Application.OpenURL(url);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            //创建android.content.Intent类的对象
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            //类中的方法名都是固定的 setAction 和 ACTION_VIEW 方法名
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
            // Unlike the other-app button, the details page here is built from androidPackageName.
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            //parse 方法的的参数是 URI协议
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "https://play.google.com/store/apps/details?id=" + androidPackageName);
            //方法名固定，将网页协议 放入设置数据的跳转方法中 当然intentClass只能是 android.content.Intent类型对象
            intentObject.Call<AndroidJavaObject>("setData", uriObject);
            //获得安卓的设备context环境 
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            //调用安卓的界面启动方法 来启动打开网页链接 用当前界面去启动一个intentObject
            currentActivity.Call("startActivity", intentObject);
        }
    }

    //点击分享按钮
    public void OnShareButtonClick()
    {
        //是否为处理中
        if (!isProcessing)
        {
            // The flag stays set from the coroutine's start until focus returns, so taps in
            // between do not start a second capture.
            StartCoroutine(ShareScreenshot());
        }
    }

    //分享截图
    IEnumerator ShareScreenshot()
    {
        string destination = string.Empty;
        //处理变化，默认为true
        isProcessing = true;

        // Waiting for the end of the frame lets rendering finish, so the capture holds the whole
        // frame.
        yield return new WaitForEndOfFrame();
        //将截图以“screenshot.png”名称的分享图片文件在 path.combine 路径中保存
        try
        {
            //这个截屏方式可以设定比例 文件名 screenshot.png 即指定的分享图片名称
            ScreenCapture.CaptureScreenshot("screenshot.png", 2);
            // With a bare file name, the capture lands under persistentDataPath on mobile, so the
            // share path is built from there. The factor 2 doubles the resolution.
            destination = Path.Combine(Application.persistentDataPath, "screenshot.png");
        }
        catch (IOException)
        {
            Debug.Log("IO转化的不是一个int型数据");
        }

        //等待截图完毕
        yield return new WaitForSeconds(0.3f);

        // Only Android has the intent to share through.
        if (Application.platform == RuntimePlatform.Android)
        {

            // Only Android builds a share intent. On other platforms the screenshot is taken but
            // nothing is sent, and the coroutine goes straight to the focus wait. The 0.3 s wait
            // before this lets the capture, which is written asynchronously, reach the file.
            try
            {
                //Android平台
                //创建intent意图 + 上下文设备对象
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                // The send intent carries the file Uri as EXTRA_STREAM and androidShareText as
                // EXTRA_TEXT. Its image/png type makes the apps that take images the ones offered.
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                //设置一个动作参数 这个参数的值是一个发送参数然后可以共享到别的软件中
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                //创建Uri对象 网络资源的定位
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                //分离出来上面的定制分享图片文件名以及对应截图保存路径  必须放在截图方法之外
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
                //添加要附加到Intent的扩展
            //分享出去参数Key-Value 对应的方式
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.
            GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.
            GetStatic<string>("EXTRA_TEXT"), androidShareText);
                //设置类型参数 参数为png
                intentObject.Call<AndroidJavaObject>("setType", "image/png");
                //安卓unity主界面和上下文对象
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                // createChooser wraps the intent in the system picker titled androidShareTitle, so
                // the user picks a target each time.
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                //创建一个界面对象 安卓的intent界面 intentObject对象
                AndroidJavaObject intentChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, androidShareTitle);
                //固定方法启动一个activity 来分享那个图片和文本 启动一个界面
                currentActivity.Call("startActivity", intentChooser);
            }
            catch (System.Exception)
            {
                // Any Java bridge exception is logged and swallowed, so the coroutine still
                // reaches the focus wait and the reset of isProcessing.
                Debug.Log("IO转化的不是一个int型数据");
            }
            // The pause gives the chooser time to take focus away; if focus is still held when the
            // wait below starts, it ends at once.
            yield return new WaitForSeconds(1f);
        }
        //等到直到点击完成后开始回调
        yield return new WaitUntil(() =>
        {
            // Resumes once the app has focus again, for example after the user returns from the
            // share target.
            return isFocus;
        });
        //完成后 取消处理中操作
        isProcessing = false;
    }

    //检查应用行为：判断是否被激活 离开应用
    void OnApplicationFocus(bool focus)
    {
        // Unity passes false when the app loses focus and true when it regains it.
        isFocus = focus;
    }
}
