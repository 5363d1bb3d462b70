/*
 * Turns a camera's viewport into a movable, resizable window with a title bar, eight border
 * pieces, and minimize, center-and-shrink, maximize and close buttons drawn as GUITextures. Awake
 * builds the pieces through SetInitialSize. Each LateUpdate lays the pieces out in viewport units
 * from a border width given in centimeters, checks mouse or touch presses on the buttons, title
 * bar, edges and corners, and turns drags into a proposed pixel rect. That rect goes through
 * resize, which changes the activity window's layout on Android in play mode and sets the camera's
 * pixel rect in the editor. Three rects are shared: camPixelRectVersion2 is the current window in
 * top-left-origin pixels, newSize the proposed one, and windowRectAfterResize the last one resize
 * accepted; OnGUI feeds editor mouse events in, and OnDrawGizmos, which LateUpdate also calls,
 * sets the camera's rect and off-center projection.
 */
using UnityEngine;
using System;

/// <summary>
/// Running in edit mode means LateUpdate and OnGUI also fire while not playing, which is why
/// several input paths read the OnGUI mouse position instead of Input.mousePosition when the editor
/// is not playing.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera2Activator))]
public class Camera2:MonoBehaviour{
/// <summary>
/// activity, window and attributes start null; resize looks each up on its first Android call and
/// reuses it on every later call.
/// </summary>
public GUIText Title;static string title;Camera cam;AndroidJavaObject activity;AndroidJavaObject window;AndroidJavaObject attributes;float titleBarHeight;
Texture2D DefaultTexture;Texture2D DefaultMaximizeButtonTexture;Texture2D DefaultCenterAndShrinkButtonTexture;Texture2D DefaultMinimizeButtonTexture;Texture2D DefaultCloseButtonTexture;
/// <summary>
/// camPixelRectVersion2 is the window in pixels with its y measured down from the top of the
/// screen. Each XXvpWasPressed flag marks a drag that began on that handle, and each Difference
/// field holds the offset between the pointer and the dragged edge, taken at press time.
/// </summary>
bool isPlayingOnBuilt;Rect camPixelRectVersion2;bool TBvpWasPressed;bool BRvpWasPressed;Vector2 mousePositionOnDownTBDifference;Vector2 mousePositionOnDownBRDifference;Vector2 mousePositionOnBR;
/// <summary>
/// AndroidXYs is replaced by TouchListener.onTouch on every touch event it receives. disableMouse,
/// when set, stops both pointer and pointerPosition from reading the mouse.
/// </summary>
public static Vector2[]AndroidXYs;bool disableMouse;Vector2 mousePositionOnDownTRDifference;bool TRvpWasPressed;
/// <summary>
/// HideDuringMinimize is rebuilt by FillBars to hold the eight border pieces, not the title bar or
/// buttons. UnMinimize shows Title only when newSize.width is larger than titleHider times
/// pixelsInBorder.
/// </summary>
public GUITexture minimizeGUITexture;public GUITexture CenterAndShrinkGUITexture;public GUITexture maximizeGUITexture;public GUITexture closeGUITexture;public GUITexture[]HideDuringMinimize;float titleHider;
public GUITexture TopLeftCorner;public GUITexture TopBorder;public GUITexture TitleBar;public GUITexture TopRightCorner;public GUITexture LeftBorder;public GUITexture RightBorder;public GUITexture BottomLeftCorner;public GUITexture BottomBorder;public GUITexture BottomRightCorner;
/// <summary>
/// outerViewport covers -2..2 in both axes, four times the 0..1 view, so once a drag starts its position is
/// read even outside the window.
/// </summary>
Vector3 targetDPI=Vector3.zero;Rect windowRectAfterResize=new Rect(0,0,Screen.width,Screen.height);Rect camWindowRectFrom0to1=new Rect(0,0,1,1);Vector2 pastMousePositionOnDownTB=Vector2.zero;SizeClass size=SizeClass.CenterAndShrinkd;Vector2 pastMousePositionOnDownBR=Vector2.zero;Vector2 topLeftTouch=v2NaN;Rect outerViewport=new Rect(-2,-2,4,4);int fingerIDBR=-1;int fingerIDTB=-1;Rect newSize=new Rect(0,0,1,1);int fingerIDTR=-1;Vector2 pastMousePositionOnDownTR=Vector2.zero;
/// <summary>
/// LateUpdate skips all drag handling only while size is Minimized. The center-and-shrink button
/// sets CenterAndShrinkd, the maximize button sets Maximized, and an accepted drag sets Resized.
/// </summary>
enum SizeClass{Minimized=0,CenterAndShrinkd=1,Maximized=2,Resized=3}
/// <summary>
/// OrientationChanged compares pastOrientation and originalOrientation. pixelsInBorder turns
/// BorderInCentimeters into pixels. previousTouches and previousPointerPosition keep last frame's
/// input for the motion test that guards a resize, and v2NaN stands for "no pointer position".
/// </summary>
public static DeviceOrientation pastOrientation=DeviceOrientation.Unknown;public static DeviceOrientation originalOrientation=DeviceOrientation.Unknown;public float BorderInCentimeters=0.5f;Vector3 cm1=Vector3.zero;static Vector2 screenResolution=Vector2.zero;static Vector2 displayScreenResolution=Vector2.zero;bool bordersVisibility=true;public KeyCode toggle=KeyCode.Escape;Touch[]previousTouches=new Touch[0];const float mm_in_an_inch=25.4f;Vector2 previousPointerPosition=v2NaN;static Vector2 v2NaN=new Vector2(float.NaN,float.NaN);public static bool setDirty=false;const int viewportSizer=2;
/// <summary>
/// A finger id of -1 means the handle has no active drag. pointerDown writes the touching finger's
/// id, or 0 for the mouse, and release handling puts it back to -1.
/// </summary>
int fingerIDTL=-1;Vector2 pastMousePositionOnDownTL=Vector2.zero;int fingerIDBL=-1;Vector2 pastMousePositionOnDownBL=Vector2.zero;int fingerIDT=-1;Vector2 pastMousePositionOnDownT=Vector2.zero;int fingerIDB=-1;Vector2 pastMousePositionOnDownB=Vector2.zero;int fingerIDL=-1;Vector2 pastMousePositionOnDownL=Vector2.zero;int fingerIDR=-1;Vector2 pastMousePositionOnDownR=Vector2.zero;
/// <summary>
/// EventcurrentmousePosition is filled by OnGUI in GUI coordinates, which have their origin at the
/// top-left. Readers flip it with Screen.height minus y to match Input.mousePosition.
/// </summary>
static string nl="\n";Vector2 EventcurrentmousePosition=new Vector2(float.NaN,float.NaN);
/// <summary>
/// These points, in the camera's local space, frame the window's frustum: left, right, down and top
/// give the edges at z 1, and near.z and far.z give the clip planes. OnDrawGizmos feeds them to
/// PerspectiveOffCenter and rewrites right and down from the camera rect.
/// </summary>
public Vector3 top=2*Vector3.up+Vector3.forward;public Vector3 down=2*Vector3.down+Vector3.forward;public Vector3 right=4*Vector3.right+Vector3.forward;public Vector3 left=4*Vector3.left+Vector3.forward;public Vector3 far=Vector3.forward*10;public Vector3 near=Vector3.forward;
public Vector3 topright=4*Vector3.right+Vector3.forward+2*Vector3.up;public Vector3 topleft=4*Vector3.left+Vector3.forward+2*Vector3.up;public Vector3 bottomleft=4*Vector3.left+Vector3.forward+2*Vector3.down;public Vector3 bottomright=4*Vector3.right+Vector3.forward+2*Vector3.down;
/// <summary>
/// The DeviceDisplay points frame the whole display in the same local space. The ratio between the
/// window frame and this frame is what becomes cam.rect, and the reverse.
/// </summary>
public Vector3 DeviceDisplaytop=2*Vector3.up+Vector3.forward;public Vector3 DeviceDisplaybottom=2*Vector3.down+Vector3.forward;public Vector3 DeviceDisplayright=4*Vector3.right+Vector3.forward;public Vector3 DeviceDisplayleft=4*Vector3.left+Vector3.forward;
public Vector3 DeviceDisplaytopright=4*Vector3.right+Vector3.forward+2*Vector3.up;public Vector3 DeviceDisplaytopleft=4*Vector3.left+Vector3.forward+2*Vector3.up;public Vector3 DeviceDisplaybottomleft=4*Vector3.left+Vector3.forward+2*Vector3.down;public Vector3 DeviceDisplaybottomright=4*Vector3.right+Vector3.forward+2*Vector3.down;
/// <summary>
/// mleft, mright, mdown and mtop scale the frustum edges before they reach PerspectiveOffCenter. A
/// customProjection other than all zeros replaces the computed matrix. HideInInspector here applies
/// to ViewportLinesSnapValue on the next line.
/// </summary>
bool gizmos=true;float mleft=.1f;float mright=.1f;float mdown=.1f;float mtop=.1f;Matrix4x4 customProjection=Matrix4x4.zero;[Range(0,10)]public float ScalerSize=.2f;[HideInInspector]
public float ViewportLinesSnapValue=1e-5f;
/// <summary>
/// LateUpdate sets the first three flags from button clicks, and they hold only for that frame.
/// OnDrawGizmos reads them to decide whether to move the display frame. minimizedBySize makes
/// Minimize run once when the window shrinks to title-bar height, not every frame.
/// </summary>
bool CenterAndShrinkd;bool maximized;bool minimized;bool minimizedBySize;

/// <summary>
/// Display.displays includes the main display, so every connected display is activated, the main
/// one too.
/// </summary>
void Start(){foreach(var Display in Display.displays){Display.Activate();}}

/// <summary>
/// Converts cam.rect, which is normalized with a bottom-left origin, into pixels with a top-left
/// origin. Example: screen 1000x800 and rect (0.1,0.25,0.5,0.5) give x 100, width 500, height 400,
/// and y = 800-(200+400) = 200.
/// </summary>
public void GetCamPixelRectVersion2(){camPixelRectVersion2=cam.rect;float y=screenResolution.y,x=screenResolution.x;camPixelRectVersion2.y=y-(cam.rect.y*y+cam.rect.height*y);camPixelRectVersion2.x*=x;camPixelRectVersion2.width*=x;camPixelRectVersion2.height*=y;}

/// <summary>
/// Uses the same conversion as GetCamPixelRectVersion2 but writes newSize. That resets the proposed
/// rect to the camera's current one.
/// </summary>
public void SetNewSize(){newSize=cam.rect;float y=screenResolution.y,x=screenResolution.x;newSize.y=y-(cam.rect.y*y+cam.rect.height*y);newSize.x*=x;newSize.width*=x;newSize.height*=y;}

/// <summary>
/// Refreshes the projection and cam.rect first, then reads the rect, pushes it through resize and
/// lays the chrome out again, so the window matches the camera.
/// </summary>
void SetRect(){this.OnDrawGizmos();GetCamPixelRectVersion2();this.resize((int)camPixelRectVersion2.x,(int)camPixelRectVersion2.y,(int)camPixelRectVersion2.width,(int)camPixelRectVersion2.height);LateUpdate();}

/// <summary>
/// Copies the camera's pixel width and height into all three shared rects and keeps their x and y.
/// This way a later comparison of newSize against camPixelRectVersion2 sees no change just from a
/// repaint.
/// </summary>
void onGameViewRepaint(){setDirty=true;
float w=cam.pixelWidth;windowRectAfterResize.width=w;
newSize.width=w;camPixelRectVersion2.width=w;
float h=cam.pixelHeight;windowRectAfterResize.height=h;
newSize.height=h;camPixelRectVersion2.height=h;LateUpdate();NonViewportOfGameViewIsTransparent(true);}

/// <summary>
/// While borders are hidden, every request to show is turned into a hide, so only
/// ToggleVisibilityOfBorders can bring them back.
/// </summary>
void SetActive(GameObject g,bool b){if(!bordersVisibility)b=false;g.SetActive(b);}

/// <summary>
/// A targetDPI that is not zero overrides the measured value. pixelsInBorder calls GetRealSystemDpi
/// directly, so this override does not change border thickness.
/// </summary>
public Vector3 GetSystemDpi(){if(this.targetDPI!=Vector3.zero)return this.targetDPI;else return GetRealSystemDpi();}

/// <summary>
/// On Android the value comes from the default display's DisplayMetrics xdpi and ydpi, which can
/// differ per axis. Elsewhere, or when any Java call throws, Screen.dpi is used for both axes.
/// Unity reports Screen.dpi as 0 when it is unknown, and pixelsInBorder then becomes 0.
/// </summary>
public Vector3 GetRealSystemDpi(){
try{if(Application.platform==RuntimePlatform.Android){using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")){using(AndroidJavaClass jc1=new AndroidJavaClass("android.util.DisplayMetrics")){using(AndroidJavaObject
displayMetrics=new AndroidJavaObject("android.util.DisplayMetrics")){using(AndroidJavaObject
currentActivity=jc.GetStatic<AndroidJavaObject>("currentActivity")){using(AndroidJavaObject
windowManager=currentActivity.Call<AndroidJavaObject>("getWindowManager")){using(AndroidJavaObject
defaultDisplay=windowManager.Call<AndroidJavaObject>("getDefaultDisplay")){defaultDisplay.Call("getMetrics",displayMetrics);return new Vector3(displayMetrics.Get<float>("xdpi"),displayMetrics.Get<float>("ydpi"),0);}}}}}}}return new Vector3(Screen.dpi,Screen.dpi,0);}catch(Exception e){print(e);return new Vector3(Screen.dpi,Screen.dpi,0);}}

public static Vector2 GetScreenResolution(){int w=Screen.width,h=Screen.height;
// Android display metrics are queried only on the first call, after SetInitialSize zeroes
// screenResolution, or after an orientation change; elsewhere Screen's size stands in for them.
// They seed displayScreenResolution, which is the full display size used when maximizing.
if(OrientationChanged ||screenResolution==Vector2.zero){
// widthPixels and heightPixels of the default display become both screenResolution and
// displayScreenResolution here. On later calls, only screenResolution is overwritten, with
// Screen's size.
if(Application.platform==RuntimePlatform.Android){AndroidJavaClass jcURC=new AndroidJavaClass("com.unity3d.player.UnityPlayer");AndroidJavaObject jo=jcURC.GetStatic<AndroidJavaObject>("currentActivity");AndroidJavaObject
dm=new AndroidJavaObject("android.util.DisplayMetrics");var
wm=jo.Call<AndroidJavaObject>("getWindowManager");var
d=wm.Call<AndroidJavaObject>("getDefaultDisplay");d.Call("getMetrics",dm);w=dm.Get<int>("widthPixels");h=dm.Get<int>("heightPixels");}displayScreenResolution.x=screenResolution.x=w;displayScreenResolution.y=screenResolution.y=h;SetOriginalOrientation();SetPastOrientation();}SetPastOrientation();
// screenResolution is overwritten on every call. displayScreenResolution keeps the value from the
// last query, so it stays the full display even after Screen reports something smaller.
screenResolution.x=w;screenResolution.y=h;return screenResolution;}

/// <summary>
/// Input.mousePosition is in pixels with the origin at the bottom-left of the screen.
/// </summary>
Vector2 displayPointerPosition{get{return Input.mousePosition;}}

/// <summary>
/// Detection lags one call. A rotation seen in call N only updates pastOrientation at the end of
/// that call. Call N+1 then finds pastOrientation different from originalOrientation, queries the
/// metrics again and resets originalOrientation.
/// </summary>
public static bool OrientationChanged{get{return !(pastOrientation==originalOrientation);}}

/// <summary>
/// Rejects a rect whose corner is negative or whose side is shorter than the smallest allowed size.
/// Example: 0.5 cm at 254 dpi gives pixelsInBorder 50, so a width of 48 is refused and 49 is
/// accepted. In the editor, a rect whose corner starts beyond the screen, or whose width or height
/// exceeds it, is refused as well.
/// </summary>
void resize(int x,int y,int w,int h){var minimumSide=pixelsInBorder-1;if(pixelsInBorder<=1)minimumSide=1;if(x<0||y<0||w<minimumSide||h<minimumSide)return;if(Application.isEditor){if(x>=screenResolution.x||y>=screenResolution.y||w>screenResolution.x||h>screenResolution.y)return;}
// The window change is posted to the Android UI thread and runs later, while the rest of resize
// continues at once. Its flags let touches outside the window pass to whatever lies behind it and
// let the window extend past the screen. LEFT|TOP gravity makes x and y offsets from the top-left.
// The window is half transparent with no dimming and a transparent background, and any Java
// failure is printed.
if(Application.isPlaying &&
Application.platform==RuntimePlatform.Android){try{if(activity==null)activity=new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");activity.Call("runOnUiThread",new AndroidJavaRunnable(
()=>{try{if(window==null)window=activity.Call<AndroidJavaObject>("getWindow");if(attributes==null)attributes=window.Call<AndroidJavaObject>("getAttributes");attributes.Set<int>("flags",new AndroidJavaClass("android.view.WindowManager$LayoutParams").GetStatic<int>("FLAG_NOT_TOUCH_MODAL")|new
AndroidJavaClass("android.view.WindowManager$LayoutParams").GetStatic<int>("FLAG_WATCH_OUTSIDE_TOUCH")|new
AndroidJavaClass("android.view.WindowManager$LayoutParams").GetStatic<int>("FLAG_LAYOUT_NO_LIMITS"));attributes.Set<int>("gravity",new
AndroidJavaClass("android.view.Gravity").GetStatic<int>("LEFT")|new
AndroidJavaClass("android.view.Gravity").GetStatic<int>("TOP"));attributes.Set<int>("x",x);attributes.Set<int>("y",y);attributes.Set<int>("width",w);attributes.Set<int>("height",h);attributes.Set<float>("alpha",.5f);attributes.Set<float>("dimAmount",0f);attributes.Set<int>("format",new
AndroidJavaClass("android.graphics.PixelFormat").GetStatic<int>("TRANSPARENT"));window.Call("setAttributes",
attributes);window.Call("setBackgroundDrawable",new
AndroidJavaObject("android.graphics.drawable.ColorDrawable",new
AndroidJavaClass("android.graphics.Color").GetStatic<int>("TRANSPARENT")));}catch(Exception e){print(e);}}));}catch(Exception e){print(e);}}
// viewport flips y to Unity's bottom-left origin: with screen height 800, y 200 and h 400, it
// starts at 800-200-400 = 200. camWindowRectFrom0to1 keeps the top-left y and divides by the full
// display size; OnDrawGizmos reads it outside the Windows editor.
Rect viewport=new Rect(x,-(y-screenResolution.y)-h,w,h);camWindowRectFrom0to1=new Rect(x/displayScreenResolution.x,y/displayScreenResolution.y,w/displayScreenResolution.x,h/displayScreenResolution.y);
if(Application.isEditor){
// cam.rect is derived from the pixel rect just set, so the normalized and pixel forms of the
// camera rect agree.
cam.pixelRect=viewport;cam.rect=new Rect(cam.pixelRect.x/screenResolution.x,cam.pixelRect.y/screenResolution.y,cam.pixelRect.width/screenResolution.x,cam.pixelRect.height/screenResolution.y);
}
// newSize and windowRectAfterResize always end up equal to the accepted rect, so the drag code
// sees no pending change after a successful resize.
newSize=new Rect(x,y,w,h);windowRectAfterResize.x=x;windowRectAfterResize.y=y;windowRectAfterResize.width=w;windowRectAfterResize.height=h;}

static void SetOriginalOrientation(){originalOrientation=Input.deviceOrientation;}
static void SetPastOrientation(){pastOrientation=Input.deviceOrientation;}

/// <summary>
/// Builds the default textures as small pixel patterns. The border texture is a 3x3 grey square
/// with a lighter center, and the maximize texture is a black square with a white center. The close
/// texture is an X as wide as the border in pixels, center-and-shrink is an outlined 6x6 square,
/// and minimize is a single black row at the bottom. Only missing pieces are created, so pieces
/// assigned in the Inspector keep their own textures.
/// </summary>
void FillBars(){var lightGrey=new Color(.5f,.5f,.5f,.5f);var
white=new Color(1,1,1,.5f);var
Black=new Color(0,0,0,1);var White=new Color(1,1,1,1);var
Trans=Color.clear;DefaultTexture=new Texture2D(3,3);DefaultTexture.SetPixels(new Color[]{lightGrey,lightGrey,lightGrey,lightGrey,white,lightGrey,lightGrey,lightGrey,lightGrey});DefaultMaximizeButtonTexture=new Texture2D(3,3);DefaultMaximizeButtonTexture.SetPixels(new Color[]{Black,Black,Black,Black,White,Black,Black,Black,Black});var closeSize=(int)pixelsInBorder;
// The X is drawn as two diagonals: pixel (x,x) and its mirror (size-1-x,x). Every other pixel was
// cleared first.
DefaultCloseButtonTexture=new Texture2D(closeSize,closeSize);for(int
x=0;x<closeSize;x++)for(int y=0;y<closeSize;y++){DefaultCloseButtonTexture.SetPixel(x,y,Color.clear);}for(int
x=0;x<closeSize;x++){DefaultCloseButtonTexture.SetPixel(x,x,Color.black);DefaultCloseButtonTexture.SetPixel(closeSize-1-x,x,Color.black);}DefaultCloseButtonTexture.filterMode=FilterMode.Trilinear;DefaultCloseButtonTexture.Apply();DefaultCenterAndShrinkButtonTexture=new Texture2D(6,6);DefaultCenterAndShrinkButtonTexture.SetPixels(0,0,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultCenterAndShrinkButtonTexture.SetPixels(0,1,6, 1,new
Color[]{Trans,Black,Black,Black,Black,Trans});DefaultCenterAndShrinkButtonTexture.SetPixels(0,2,6, 1,new
Color[]{Trans,Black,White,White,Black,Trans});DefaultCenterAndShrinkButtonTexture.SetPixels(0,3,6, 1,new
Color[]{Trans,Black,White,White,Black,Trans});DefaultCenterAndShrinkButtonTexture.SetPixels(0,4,6, 1,new
Color[]{Trans,Black,Black,Black,Black,Trans});DefaultCenterAndShrinkButtonTexture.SetPixels(0,5,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultCenterAndShrinkButtonTexture.filterMode=FilterMode.Point;DefaultCenterAndShrinkButtonTexture.Apply();DefaultMaximizeButtonTexture.filterMode=FilterMode.Point;DefaultMaximizeButtonTexture.Apply();DefaultTexture.filterMode=FilterMode.Point;DefaultTexture.Apply();DefaultMinimizeButtonTexture=new Texture2D(6,6);DefaultMinimizeButtonTexture.SetPixels(0,5,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultMinimizeButtonTexture.SetPixels(0,4,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultMinimizeButtonTexture.SetPixels(0,3,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultMinimizeButtonTexture.SetPixels(0,2,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultMinimizeButtonTexture.SetPixels(0,1,6, 1,new
Color[]{Trans,Trans,Trans,Trans,Trans,Trans});DefaultMinimizeButtonTexture.SetPixels(0,0,6, 1,new
Color[]{Black,Black,Black,Black,Black,Black});DefaultMinimizeButtonTexture.filterMode=FilterMode.Point;DefaultMinimizeButtonTexture.Apply();if(!CenterAndShrinkGUITexture){CenterAndShrinkGUITexture=MakeGUITexture("center and shrink",DefaultCenterAndShrinkButtonTexture);}if(!closeGUITexture){closeGUITexture=MakeGUITexture("close",DefaultCloseButtonTexture);}if(!minimizeGUITexture){minimizeGUITexture=MakeGUITexture("minimize",DefaultMinimizeButtonTexture);}if(!maximizeGUITexture){maximizeGUITexture=MakeGUITexture("maximize",DefaultMaximizeButtonTexture);}if(!Title){Title=MakeGUIText("Title"
,"window title"
,Color.black);}if(!TitleBar)TitleBar=MakeGUITexture("TitleBar");if(!TopBorder)TopBorder=MakeGUITexture("TopBorder");if(!TopLeftCorner)TopLeftCorner=MakeGUITexture("TopLeftCorner");if(!TopRightCorner)TopRightCorner=MakeGUITexture("TopRightCorner");if(!LeftBorder)LeftBorder=MakeGUITexture("LeftBorder");if(!RightBorder)RightBorder=MakeGUITexture("RightBorder");if(!BottomLeftCorner)BottomLeftCorner=MakeGUITexture("BottomLeftCorner");if(!BottomBorder)BottomBorder=MakeGUITexture("BottomBorder");if(!BottomRightCorner)BottomRightCorner=MakeGUITexture("BottomRightCorner");HideDuringMinimize=new GUITexture[]{TopBorder,TopLeftCorner,TopRightCorner,LeftBorder,RightBorder,BottomLeftCorner,BottomBorder,BottomRightCorner};Title.alignment=TextAlignment.Left;Title.anchor=TextAnchor.MiddleLeft;}

/// <summary>
/// The one-argument form gives a piece the shared border texture.
/// </summary>
GUITexture MakeGUITexture(string name){return MakeGUITexture(name,DefaultTexture);}
/// <summary>
/// The 1-pixel border offset keeps the texture's edge pixels unstretched when the piece is scaled.
/// Each piece starts as a child of this camera.
/// </summary>
GUITexture MakeGUITexture(string name,Texture2D t){GUITexture g=new GameObject(name).AddComponent(typeof(GUITexture))as
GUITexture;g.transform.parent=transform;g.texture=t;g.border=new RectOffset(1,1,1,1);return g;}
GUIText MakeGUIText(string name,string text){return MakeGUIText(name,text,Color.clear);}
/// <summary>
/// Without a color, text is created fully transparent.
/// </summary>
GUIText MakeGUIText(string name,string text,Color c){GUIText g=new GameObject(name).AddComponent(typeof(GUIText))as
GUIText;g.transform.parent=transform;g.text=text;g.color=c;return g;}

IntPtr gameView(){return IntPtr.Zero;}

/// <summary>
/// On Android in play mode, a translucent, title-less fullscreen theme is set before anything is
/// sized, so the area outside the window can show what lies behind the app. A theme failure is
/// printed and does not stop SetInitialSize.
/// </summary>
void Awake(){
if(Application.isPlaying &&
Application.platform==RuntimePlatform.Android){try{if(activity==null)activity=new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");activity.Call("setTheme",new
AndroidJavaClass("android.R$style").GetStatic<int>("Theme_Translucent_NoTitleBar_Fullscreen"));}catch(Exception
e){print("Theme error:"+e+"");}}SetInitialSize();}

void SetTitle(){setTitle1();setTitle2();}
void setTitle1(){}
/// <summary>
/// title keeps a static copy of the Title text, which Minimize passes on when the app is sent to
/// the background.
/// </summary>
void setTitle2(){title=Title.text;Title.text=title;}

/// <summary>
/// Zeroing screenResolution forces GetScreenResolution to query the display afresh. FillBars must
/// run before borders and the button transforms are gathered, because it creates any piece that is
/// missing. While playing, the pieces are detached from the camera so its transform does not move
/// or scale them; in edit mode they stay its children. The camera's rect is then converted to
/// top-left pixels and passed through resize.
/// </summary>
void SetInitialSize(){screenResolution=Vector2.zero;cam=GetComponent(typeof(Camera))as
Camera;isPlayingOnBuilt=!Application.isEditor &&
Application.isPlaying;setTitle1();Screen.fullScreen=(true);GetScreenResolution();SetPastOrientation();FillBars();lateUpdated=false;borders=new GUITexture[]{TopLeftCorner,TopBorder,TitleBar,TopRightCorner,LeftBorder,RightBorder,BottomLeftCorner,BottomBorder,BottomRightCorner};CenterAndShrinkT=CenterAndShrinkGUITexture.transform;MinimizeT=minimizeGUITexture.transform;MaximizeT=maximizeGUITexture.transform;CloseT=closeGUITexture.transform;if(Application.isPlaying){Title.transform.parent=null;TitleBar.transform.parent=null;MinimizeT.parent=null;CenterAndShrinkT.parent=null;MaximizeT.parent=null;CloseT.parent=null;foreach(var c in borders){c.transform.parent=null;}}else{Title.transform.parent=transform;TitleBar.transform.parent=transform;MinimizeT.parent=transform;CenterAndShrinkT.parent=transform;MaximizeT.parent=transform;CloseT.parent=transform;foreach(var c in borders){c.transform.parent=transform;}}Title.gameObject.isStatic=true;TitleBar.gameObject.isStatic=true;MinimizeT.gameObject.isStatic=true;CenterAndShrinkT.gameObject.isStatic=true;MaximizeT.gameObject.isStatic=true;CloseT.gameObject.isStatic=true;foreach(var c in borders){c.gameObject.isStatic=true;}setTitle2();camPixelRectVersion2=cam.rect;float hs=screenResolution.y,ws=screenResolution.x;camPixelRectVersion2.y=hs-(cam.rect.y*hs+cam.rect.height*hs);camPixelRectVersion2.x*=ws;camPixelRectVersion2.width*=ws;camPixelRectVersion2.height*=hs;resize((int)camPixelRectVersion2.x,(int)camPixelRectVersion2.y,(int)camPixelRectVersion2.width,(int)camPixelRectVersion2.height);camPixelRectVersion2=cam.pixelRect;if(isPlayingOnBuilt)isPlayingOnBuiltDo();else if(Application.isEditor)
LateUpdate();NonViewportOfGameViewIsTransparent(true);this.OnDrawGizmos();}

/// <summary>
/// In a built player the camera always fills its whole window, because the window itself is what
/// gets resized.
/// </summary>
void isPlayingOnBuiltDo(){
if(isPlayingOnBuilt){cam.rect=new Rect(0,0,1,1);}}

/// <summary>
/// On a touch device this reports release only when no finger at all is down, whichever button is
/// asked about.
/// </summary>
bool pointerUp(int button){if(Input.touchSupported)return Input.touches.Length==0;return
Input.GetMouseButtonUp(button)||OnGameViewMouseUp;}
/// <summary>
/// fingerID is passed to pointer by reference as a copy of this parameter, so the drag and release
/// checks match against the tracked finger without changing it.
/// </summary>
bool pointerUp(int button,Rect viewportRegion,int
fingerID){return pointer(viewportRegion,Input.GetMouseButtonUp(button)||OnGameViewMouseUp,TouchPhase.Ended,ref
fingerID);}
bool pointerDown(int button,Rect viewportRegion,ref int
fingerID){return pointer(viewportRegion,Input.GetMouseButtonDown(button)||OnGameViewMouseDown,TouchPhase.Began,ref
fingerID);}
bool pointerDown(int button,GUITexture viewportRegion,ref int
fingerID){return pointer(viewportRegion,Input.GetMouseButtonDown(button)||OnGameViewMouseDown,TouchPhase.Began,ref
fingerID);}
bool pointerDragged(int button,Rect viewportRegion,int
fingerID){return pointer(viewportRegion,Input.GetMouseButton(button)||OnGameViewMouseDrag,TouchPhase.Moved,ref
fingerID);}
/// <summary>
/// The forms without a region test against the whole 0..1 viewport.
/// </summary>
bool pointerUp(int button,int fingerID){return pointer(new
Rect(0,0,1,1),Input.GetMouseButtonUp(button)||OnGameViewMouseUp,TouchPhase.Ended,ref
fingerID);}
bool pointerDown(int button,ref int fingerID){return pointer(new
Rect(0,0,1,1),Input.GetMouseButtonDown(button)||OnGameViewMouseDown,TouchPhase.Began,ref
fingerID);}
bool pointerDragged(int button,int fingerID){return pointer(new
Rect(0,0,1,1),Input.GetMouseButton(button)||OnGameViewMouseDrag,TouchPhase.Moved,ref
fingerID);}
Vector2 pointerPosition(int fingerID){return pointerPosition(new
Rect(0,0,1, 1),fingerID);}

/// <summary>
/// On the Android UI thread, creates a PopupWindow with a TouchListener as its touch interceptor
/// and updates it to size 0x0. From then on, the listener's events fill AndroidXYs.
/// </summary>
void getAndroidXYs(){
if(Application.isPlaying &&
Application.platform==RuntimePlatform.Android){debug2("a1");AndroidJavaClass unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer");debug2("a2");AndroidJavaObject activity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");debug2("a3");activity.Call("runOnUiThread",new AndroidJavaRunnable(
()=>{debug2("a4");AndroidJavaObject popupWindow=new AndroidJavaObject("android.widget.PopupWindow",activity);debug2("a5 1");popupWindow.Call("setTouchInterceptor",new
TouchListener());debug2("a6");popupWindow.Call("update",0,0,0,0);debug2("a7");}));}
}

/// <summary>
/// A Java proxy implementing View.OnTouchListener. For each event it replaces AndroidXYs with one
/// entry per pointer, holding that pointer's x and y from the MotionEvent.
/// </summary>
class TouchListener:AndroidJavaProxy{public
TouchListener():base("android.view.View$OnTouchListener"){}public bool
onTouch(AndroidJavaObject obj,AndroidJavaObject ev){debug2("at1");var pointerCount=ev.Call<int>("getPointerCount");debug2("at2");AndroidXYs=new Vector2[pointerCount];debug2("at3");for(int pointerIndex=0;pointerIndex<pointerCount;pointerIndex++){debug2("at4");AndroidXYs[pointerIndex]=new
Vector2(ev.Call<float>("getX",pointerIndex),ev.Call<float>("getY",pointerIndex));debug2("at4 :"+AndroidXYs[pointerIndex]);}debug2("at5");
// Returning true tells Android the event was consumed.
return true;}}

/// <summary>
/// Returns the pointer in top-left-origin pixels of the current window, or v2NaN when nothing
/// matches. For touches, only the finger with the given id counts, and only if it lies inside the
/// region.
/// </summary>
Vector2 pointerPosition(Rect viewportRegion,int fingerID){if(Input.touches.Length>0){foreach(Touch
touch in Input.touches){var v=touch.position;v=cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z));
// The touch test checks position only, not phase or bordersVisibility. The viewport point maps
// into the window rect with y flipped: with rect (100,200,500,400), viewport (0.5,0.25) gives
// (100+250, 200+0.75*400) = (350,500).
var
inViewport=viewportRegion.x<=v.x&&v.x<=viewportRegion.x+viewportRegion.width&&viewportRegion.y<=v.y&&v.y<=viewportRegion.y+viewportRegion.height;if(inViewport&&touch.fingerId==fingerID){topLeftTouch=cam.ScreenToViewportPoint(touch.position);return topLeftTouch=new
Vector2(topLeftTouch.x*camPixelRectVersion2.width,(1-topLeftTouch.y)*camPixelRectVersion2.height)+new
Vector2(camPixelRectVersion2.x,camPixelRectVersion2.y);}}}else if(!disableMouse){Vector3
v1=displayPointerPosition;
// While the editor is not playing, Input.mousePosition does not track the game view, so the OnGUI
// position is used, flipped to a bottom-left origin.
if(Application.isEditor && !Application.isPlaying)v1=new
Vector2(EventcurrentmousePosition.x,Screen.height-EventcurrentmousePosition.y);
// The mouse path goes through hitTest, which also fails while borders are hidden, so the result is
// v2NaN then.
v1=cam.ScreenToViewportPoint(new Vector3(v1.x,v1.y,transform.TransformPoint(far).z));if(hitTest(viewportRegion
,v1))return new
Vector2(v1.x*camPixelRectVersion2.width,(1-v1.y)*camPixelRectVersion2.height)+new
Vector2(camPixelRectVersion2.x,camPixelRectVersion2.y);}return v2NaN;}

/// <summary>
/// With a mouse, fingerID is set to 0 and the hit is tested against the camera viewport point. For
/// touches, a Began phase records the finger, and later phases only match that same finger, whatever
/// other fingers do.
/// </summary>
bool pointer(Rect viewportRegion,bool MousePhase,TouchPhase tp,ref int
fingerID){if(Input.touches.Length>0){
// Touches take priority: while any finger is down, the mouse is not consulted at all.
foreach(Touch
touch in Input.touches){Vector3 v=touch.position;v=cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z));var
inViewport=touch.phase==tp
			&& viewportRegion.x <= v.x
			&& v.x <= viewportRegion.x + viewportRegion.width
		&& viewportRegion.y <= v.y
	&& v.y <= viewportRegion.y + viewportRegion.height;
// On Began, the first finger inside the region claims the drag, and its id is written back to the
// caller.
if(inViewport){if(tp==TouchPhase.Began){fingerID=touch.fingerId;
	// For Moved and Ended, a finger counts only if it is the one recorded at Began.
	return
true;}else if(fingerID==touch.fingerId)return true;}
}}else if(MousePhase && !disableMouse){var v=Input.mousePosition;
if(Application.isEditor && !Application.isPlaying)v=new
Vector2(EventcurrentmousePosition.x,Screen.height-EventcurrentmousePosition.y);
// The mouse reports finger 0, so callers' checks for a finger id of 0 or more treat a mouse press
// as an active drag.
v=cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z));fingerID=0;return MousePhase && viewportRegion.x <=
v.x && v.x <= viewportRegion.x + viewportRegion.width &&
viewportRegion.y <= v.y && v.y <= viewportRegion.y +
viewportRegion.height;}
		return
false;}

/// <summary>
/// Works like the Rect form, but the region is the piece's own rect from RectOfGUITexture, and the
/// test goes through hitTest, so nothing matches while borders are hidden.
/// </summary>
bool pointer(GUITexture viewportRegion,bool MousePhase,TouchPhase tp,ref int
fingerID){if(Input.touches.Length>0){foreach(Touch
touch in Input.touches){Vector3 v=touch.position;v=cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z));var
inViewport=touch.phase==tp
&& hitTest(RectOfGUITexture(viewportRegion,default(Rect)),(Vector2)v);
if(inViewport){if(tp==TouchPhase.Began
){fingerID=touch.fingerId;
	return
true;}else if(fingerID==touch.fingerId)return true;}}}else{
// For the mouse, only the position is hit-tested here; the press or release state comes from
// MousePhase.
bool r=hitTest(viewportRegion);
if(MousePhase &&
!disableMouse){fingerID=0;return MousePhase && r;}}return false;}

/// <summary>
/// For text, the transform position is taken as the corner and lossyScale as the size, unlike
/// RectOfGUITexture, which centers the rect on the position.
/// </summary>
Rect RectOfGUIText(Transform t){return new Rect(t.position.x
,t.position.y,t.lossyScale.x,t.lossyScale.y);}
private bool hitTest(Transform t,Vector2
displayPointer){return hitTest(new Rect(t.position.x,t.position.y
,t.lossyScale.x,t.lossyScale.y),displayPointer);}
/// <summary>
/// Turns a bottom-left viewport rect into top-left screen pixels offset by the window's position.
/// Example: window (100,200,500,400) and region (0.9,0.95,0.1,0.05) give (550,200,50,20).
/// </summary>
Rect VPRectToPixelRect(Rect
viewportRegion){return new
Rect(viewportRegion.x*windowRectAfterResize.width+windowRectAfterResize.x,(1-viewportRegion.y-viewportRegion.height)*windowRectAfterResize.height+windowRectAfterResize.y,viewportRegion.width*windowRectAfterResize.width,viewportRegion.height*windowRectAfterResize.height);}
/// <summary>
/// Works the same way against the full display, with no window offset.
/// </summary>
Rect VPRectToPixelRect2(Rect
viewportRegion){return new
Rect(viewportRegion.x*displayScreenResolution.x,(1-viewportRegion.y-viewportRegion.height)*displayScreenResolution.y,viewportRegion.width*displayScreenResolution.x,viewportRegion.height*displayScreenResolution.y);}
/// <summary>
/// Edges count as inside. Returning false whenever borders are hidden switches off every click and
/// drag on the chrome.
/// </summary>
private bool hitTest(Rect r,Vector2
displayPointer){return r.x <= displayPointer.x && displayPointer.x <= r.x +
r.width && r.y <= displayPointer.y && displayPointer.y <= r.y
+ r.height && bordersVisibility;}
/// <summary>
/// pointer is in screen pixels and is first turned into a viewport point.
/// </summary>
private bool hitTest(GUITexture g,Vector2
pointer){return hitTest(RectOfGUITexture(g,default(Rect)),cam.ScreenToViewportPoint(new Vector3(pointer.x,pointer.y,transform.TransformPoint(far).z)));}

/// <summary>
/// A transform carrying a GUITexture goes to the texture overload, and anything else is treated as
/// text. Only the first touch in the Ended phase is tested, and the method returns on it. With the
/// mouse, the press frame counts, not the release.
/// </summary>
private bool youClicked(Transform tr){GUITexture
g=tr.GetComponent(typeof(GUITexture))as GUITexture;
if(g)return youClicked(g);var
r=RectOfGUIText(tr);if(Input.touches.Length>0){foreach(Touch
touch in Input.touches){if(touch.phase==TouchPhase.Ended){var
v=touch.position;return
hitTest(r,cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z)));}}}else
if(Input.GetMouseButtonDown(0) || OnGameViewMouseDown){var
v=Input.mousePosition;
if(Application.isEditor && !Application.isPlaying)v=new
Vector2(EventcurrentmousePosition.x,Screen.height-EventcurrentmousePosition.y);
// In a built player, displayPointerPosition returns Input.mousePosition, so this keeps the same
// reading.
if(!Application.isEditor && Application.isPlaying)v=(Vector3)displayPointerPosition;
return hitTest(r,cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z)));}return
	false;}

	/// <summary>
	/// A tap counts when its finger lifts inside the piece. A mouse click counts on button-down.
	/// </summary>
	private
	bool youClicked(GUITexture g){var
	v=RectOfGUITexture(g,default(Rect));if(Input.touches.Length>0){foreach(Touch
	touch in
	Input.touches){if(touch.phase==TouchPhase.Ended){var
	v1=touch.position;return
	hitTest(v,cam.ScreenToViewportPoint(new Vector3(v1.x,v1.y,transform.TransformPoint(far).z)));}}}else
	if(Input.GetMouseButtonDown(0) || OnGameViewMouseDown){var
	v1=Input.mousePosition;
	if(Application.isEditor && !Application.isPlaying)v1=new
	Vector2(EventcurrentmousePosition.x,Screen.height-EventcurrentmousePosition.y);
	if(!Application.isEditor && Application.isPlaying)v1=(Vector3)displayPointerPosition;
	// Windows and Linux players test in pixel space, converting the viewport rect with y flipped,
	// and the pointer likewise from the window's bottom-left to top-left pixels, instead of going
	// through the camera.
	if(!Application.isEditor){if(Application.platform==RuntimePlatform.WindowsPlayer
	|| Application.platform==RuntimePlatform.LinuxPlayer)return
	hitTest(VPRectToPixelRect(v),new Vector2(v1.x+windowRectAfterResize.x,windowRectAfterResize.y+windowRectAfterResize.height-v1.y));}
	// The editor, and players on other platforms, test the viewport point against the viewport
	// rect.
	return hitTest(v,cam.ScreenToViewportPoint(new Vector3(v1.x,v1.y,transform.TransformPoint(far).z)));}return
	false;}

	private bool youClickedGUITexture(GUITexture
	g){return youClicked(g);}

	/// <summary>
	/// Tests only where the mouse is, whatever the button state, so callers combine it with a press
	/// or release flag.
	/// </summary>
	private bool hitTest(GUITexture
	g){var v=Input.mousePosition;
	if(Application.isEditor && !Application.isPlaying)v=new
	Vector2(EventcurrentmousePosition.x,Screen.height-EventcurrentmousePosition.y);
	if(!Application.isEditor && Application.isPlaying)v=(Vector3)displayPointerPosition;
	var
	r=RectOfGUITexture(g,default(Rect));bool b=hitTest(r
	,cam.ScreenToViewportPoint(new Vector3(v.x,v.y,transform.TransformPoint(far).z)));
	return
	b;}

	/// <summary>
	/// Grey marks a hit and red a miss.
	/// </summary>
	private void debug(GUITexture g,bool hit){if(hit)
	g.color=Color.grey;
	else g.color=Color.red;}

	/// <summary>
	/// Button sizes are fractions of one border thickness in viewport units. With cm (0.1,0.125),
	/// minimize is 0.067 by 0.025, a thin dash, and center-and-shrink is 0.05 by 0.0625.
	/// </summary>
	void
	SizeOfButtons(){SetScale(minimizeGUITexture.transform,cm.x*2f/3f,cm.y/5f,1);SetScale(CenterAndShrinkGUITexture.transform,cm.x/2f,cm.y/2f,1);SetScale(maximizeGUITexture.transform,cm.x*2f/3f,cm.y*2f/3f,1);SetScale(closeGUITexture.transform,cm.x*2f/3f,cm.y*2f/3f,1);}

	void
	UnMinimize(){
	// The buttons sit on the title bar row ttpy, at 5, 4, 3 and 2 borders from the right edge;
	// with cm.x 0.1 that is x 0.5, 0.6, 0.7 and 0.8. The title starts 2 borders from the left.
	SizeOfButtons();SetActive(Title.gameObject
	,newSize.width>titleHider*pixelsInBorder);float L=1-(5*cm.x),M=1-(4*cm.x),R=1-(3*cm.x),z=1;SetPosition(minimizeGUITexture.transform,Abs(new
	Vector3(L,ttpy,z)));SetPosition(CenterAndShrinkGUITexture.transform,new
	Vector3(Mathf.Abs(M),Mathf.Abs(ttpy),Mathf.Abs(z)));SetPosition(maximizeGUITexture.transform,Abs(new
	Vector3(R,ttpy,z)));SetPosition(closeGUITexture.transform,new
	Vector3(1-(2 *cm.x),ttpy,z));copy(Title.transform ,'t','x',cm.x*2f);

	// The border pieces are shown again through SetActive, so they stay hidden if borders were
	// toggled off.
	if(HideDuringMinimize !=null && HideDuringMinimize.Length>0)foreach(GUITexture
	g in HideDuringMinimize)SetActive(g.gameObject,true);}

	void
	Minimize(){
	// Minimizing on Android starts the home screen as a new task, which sends this activity to the
	// background; elsewhere there is no Android to ask.
	if(Application.isPlaying &&
	Application.platform==RuntimePlatform.Android){AndroidJavaObject
	intent=new AndroidJavaObject("android.content.Intent",new
	AndroidJavaObject("android.content.Intent").GetStatic<string>("ACTION_MAIN"));intent.Call<AndroidJavaObject>("addCategory",new
	AndroidJavaObject("android.content.Intent").GetStatic<string>("CATEGORY_HOME"));intent.Call<AndroidJavaObject>("setFlags",new
	AndroidJavaObject("android.content.Intent").GetStatic<int>("FLAG_ACTIVITY_NEW_TASK"));new
	AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity",intent);Android.notify(title,
	true);}
	}

	/// <summary>
	/// Collapses to a strip that is half the screen wide and one border tall at the bottom of the
	/// screen. The title bar covers the whole view, and the buttons move one border further right.
	/// With screen height 800 and a 50-pixel border, the strip's top is at y 750.
	/// </summary>
	void
	MinimizeInEditor(){var z=1f;
	SetScale(TitleBar.transform,1,1,1);SetPosition(TitleBar.transform,new
	Vector3(.5f,.5f,Title.transform.position.z));copy(Title.transform,'t','y',TitleBar.transform.position.y);float
	L=1-(4*cm.x),M=1-(3*cm.x),R=1-(2*cm.x);
	SetPosition(minimizeGUITexture.transform,new
	Vector3(L,.3f,z));SetPosition(CenterAndShrinkGUITexture.transform,new
	Vector3(M,.5f,z));SetPosition(maximizeGUITexture.transform,new
	Vector3(R,.5f,z));SetPosition(closeGUITexture.transform,new
	Vector3(1-(cm.x*1),.5f,z));foreach(GUITexture g in HideDuringMinimize)SetActive(g.gameObject,false);SizeOfButtons();resize(0,(int)(screenResolution.y-pixelsInBorder),(int)screenResolution.x/2,(int)pixelsInBorder);}

	/// <summary>
	/// The rect is centered on the transform position and sized by localScale. A missing texture
	/// returns the rect that was passed in.
	/// </summary>
	Rect
	RectOfGUITexture(GUITexture guiTexture,Rect rect){if(guiTexture){Vector2
	p=guiTexture.transform.position,s=guiTexture.transform.localScale;rect=new
	Rect(p.x-s.x/2,p.y-s.y /2,s.x,s.y);}return rect;}

	/// <summary>
	/// Sets one axis of the local position ('p'), world position ('t') or scale ('l') to v and
	/// leaves the other axes alone, by adding the difference. Example: position (0.3,0.8,0) with
	/// 't','y',0.5 becomes (0.3,0.5,0). The 'l' case reads lossyScale but writes localScale, so the
	/// two agree only when the parent is unscaled or absent.
	/// </summary>
	void copy(Transform t,char p,char s,float
	v){Vector3 v1=new Vector3();if(p=='p'){if(s=='x')v1=-Vector3.right*t.localPosition.x
		+Vector3.right*v;if(s=='y')v1=-Vector3.up*t.localPosition.y+Vector3.up*v;if(s=='z')v1=-Vector3.forward*t.localPosition.z+Vector3.forward*v;t.localPosition=t.localPosition+v1;}if(p=='t'){if(s=='x')v1=-Vector3.right*t.position.x
	+Vector3.right*v;if(s=='y')v1=-Vector3.up*t.position.y+Vector3.up*v;if(s=='z')v1=-Vector3.forward*t.position.z+Vector3.forward*v;t.position=t.position+v1;}if(p=='l'){if(s=='x')v1=-Vector3.right*t.lossyScale.x+Vector3.right*v;if(s=='y')v1=-Vector3.up*t.lossyScale.y+Vector3.up*v;if(s=='z')v1=-Vector3.forward*t.lossyScale.z+Vector3.forward*v;SetScale(t,t.lossyScale+v1);}}

	/// <summary>
	/// Centimeters become pixels as cm times dpi divided by 2.54. Example: 0.5 cm at 254 dpi gives
	/// 50 pixels.
	/// </summary>
	float
	pixelsInBorder{get{return BorderInCentimeters*GetRealSystemDpi().x/2.54f;}}

	/// <summary>
	/// Border thickness as a fraction of the window, separately per axis.
	/// </summary>
	Vector3
	cm{get
	{
	// On Android, the point one border in from the top-left corner is converted and y is flipped
	// back. With the camera filling the window, this equals border over pixel width and height.
	if(Application.isPlaying &&
	Application.platform==RuntimePlatform.Android){cm1=cam.ScreenToViewportPoint(new
	Vector3(pixelsInBorder,cam.pixelRect.height-pixelsInBorder,0));cm1=new
	Vector3(cm1.x,1-cm1.y, cm1.z);}else cm1=new
	Vector3(pixelsInBorder/windowRectAfterResize.width,pixelsInBorder/windowRectAfterResize.height,cm1.z);
	// Off Android, a 50-pixel border in a 500x400 window gives (0.1,0.125). A zero-sized window
	// gives infinities, which SetPosition and SetScale then ignore.
	return cm1;}}

	/// <summary>
	/// Mirrors any negative coordinate of a piece to positive, so the layout never places a piece
	/// below or left of the viewport origin.
	/// </summary>
	void
	Abs(GUITexture a){SetPosition(a.transform,new
	Vector3(Mathf.Abs(a.transform.position.x),Mathf.Abs(a.transform.position.y),Mathf.Abs(a.transform.position.z)));}
	Vector3
	Abs(Vector3 a1){return new
	Vector3(Mathf.Abs(a1.x), Mathf.Abs(a1.y), Mathf.Abs(a1.z));}
	public void
	SetPosition(Transform t,Vector3 v){SetPosition(t,v.x, v.y, v.z);}
	/// <summary>
	/// NaN or infinite coordinates are dropped and the transform stays where it was, so a
	/// degenerate border size does not scramble the layout.
	/// </summary>
	public
	void
	SetPosition(Transform t,float x,float y,float z){if(float.IsNaN(x) ||
	float.IsNaN(y) || float.IsNaN(z)) return;if(float.IsInfinity(x) ||
	float.IsInfinity(y) || float.IsInfinity(z))
	return;t.position = new Vector3(x, y, z);}

	/// <summary>
	/// The flag is flipped before SetActive is called, so turning borders back on is not blocked by
	/// SetActive's own check. The new state is returned.
	/// </summary>
	bool
	ToggleVisibilityOfBorders(){bordersVisibility=!bordersVisibility;SetActive(Title.gameObject
,bordersVisibility);SetActive(TitleBar.gameObject,bordersVisibility);SetActive(MinimizeT.gameObject,bordersVisibility);SetActive(CenterAndShrinkT.gameObject,bordersVisibility);SetActive(MaximizeT.gameObject,bordersVisibility);SetActive(CloseT.gameObject,bordersVisibility);foreach(var
g in borders)SetActive(g.gameObject,bordersVisibility);return
bordersVisibility;}

/// <summary>
/// Anchors the camera at the top-left of the screen with the window's size. Example: 500x400 on a
/// 1000x800 screen gives rect (0,0.5,0.5,0.5).
/// </summary>
void
SetCamRect(){float xRatio=camPixelRectVersion2.width/screenResolution.x;float
yRatio=camPixelRectVersion2.height/screenResolution.y;
cam.rect=new Rect(0,1-yRatio,xRatio, yRatio);}

/// <summary>
/// ttpy caches the title bar's viewport y for UnMinimize. A handle's drag changes newSize only
/// while its press flag and its dragged flag both hold and its finger id is 0 or more.
/// </summary>
GUITexture[]borders;float ttpy;Transform
CenterAndShrinkT,MinimizeT,MaximizeT,CloseT;bool DevicePointerDraggedAtTL;bool
DevicePointerDraggedAtT;bool DevicePointerDraggedAtTR;bool
DevicePointerDraggedAtL;bool DevicePointerDraggedAtTB;bool
DevicePointerDraggedAtR;bool DevicePointerDraggedAtBL;bool DevicePointerDraggedAtB;bool
DevicePointerDraggedAtBR;bool
lateUpdated;Vector2 mousePositionOnDownTLDifference;bool
TLvpWasPressed;Vector2 mousePositionOnDownBLDifference;bool
BLvpWasPressed;Vector2 mousePositionOnDownTDifference;bool
TvpWasPressed;Vector2 mousePositionOnDownBDifference;bool
BvpWasPressed;Vector2 mousePositionOnDownLDifference;bool
LvpWasPressed;Vector2 mousePositionOnDownRDifference;bool
RvpWasPressed;bool gui;Vector2 scrollPosition;

/// <summary>
/// Order matters in this method. The projection and resolution are refreshed before the layout uses
/// cm, the layout comes before the button hit tests that read the pieces' rects, and the drags come
/// last, feeding resize.
/// </summary>
void
LateUpdate(){SetTitle();
// Side borders are one border wide and span the height minus the top and bottom borders; the top
// border spans the width between them. With cm (0.1,0.125), the left border is 0.1 by 0.75 at
// (0.05,0.5), and the top border is 0.8 by 0.125 at (0.5,0.9375).
isPlayingOnBuiltDo();this.OnDrawGizmos();GetScreenResolution();float
tcs=0;float hs=1,ws=1;var lbt=LeftBorder.transform;SetScale(lbt,cm.x,(1-(2*cm.y))*ws,tcs);SetPosition(lbt,Abs(new
Vector3(lbt.lossyScale.x/2,.5F,tcs)));var
rbt=RightBorder.transform;SetScale(rbt,cm.x,1-(2*cm.y)
,0);SetPosition(rbt,Abs(new
Vector3(1-rbt.lossyScale.x/2,.5F,tcs)));var
UBT=TopBorder.transform;SetScale(UBT,(1-LeftBorder.transform.lossyScale.x-RightBorder.transform.lossyScale.x)*hs
,cm.y,0);SetPosition(UBT,Abs(new
Vector3(.5f*hs,1-cm.y/2,tcs)));var
UBY=TopBorder.transform.lossyScale.y
;var UBX=LeftBorder.transform.lossyScale.x ;var
TBY=UBT.position.y; var TBX=UBT.position.x ; var
LBX=LeftBorder.transform.position.x ;
ttpy=TitleBar.transform.position.y;
// The title bar sits one border below the top edge, at 1-1.5·cm.y (0.8125 for cm.y 0.125), and
// copies the top border's size. It only moves when the window is taller than one border. The title
// follows its y, and z 1 puts the text in front.
if(newSize.height>pixelsInBorder){SetPosition(TitleBar.transform,Abs(new
Vector3(TBX,1-3*cm.y/2,tcs)));ttpy=TitleBar.transform.position.y;copy(Title.transform,'t','y',(ttpy));copy(Title.transform,'t','z',1);SetScale(TitleBar.transform,TopBorder.transform.lossyScale);
}SetPosition(TopLeftCorner.transform,new
Vector3(LBX,TBY,tcs));SetScale(TopLeftCorner.transform,UBX,UBY,tcs);var
gtr=TopLeftCorner.transform.lossyScale;SetPosition(TopRightCorner.transform,new
Vector3(1-LBX,TBY,tcs));SetScale(TopRightCorner.transform,gtr);SetPosition(BottomLeftCorner.transform,new
Vector3(LBX,1-TBY,tcs));SetScale(BottomLeftCorner.transform,gtr);SetPosition(BottomRightCorner.transform,new
Vector3(1-LBX,1-TBY, tcs));SetScale(BottomRightCorner.transform,gtr);SetPosition(BottomBorder.transform,Abs(new
Vector3(.5f,1-TBY,tcs)));SetScale(BottomBorder.transform,TopBorder.transform.lossyScale);Abs(TopLeftCorner);Abs(TopBorder);Abs(TopRightCorner);Abs(LeftBorder);Abs(TitleBar);Abs(RightBorder);Abs(BottomLeftCorner);Abs(BottomBorder);Abs(BottomRightCorner);Abs(CenterAndShrinkGUITexture);
// The window counts as minimized once the camera is no taller than three borders, which is title
// bar plus top and bottom border, and is minimized once when it gets there; otherwise buttons and
// borders are laid out again.
if(cam.pixelHeight<=3*pixelsInBorder){if(!minimizedBySize)Minimize();minimizedBySize=true;}else{minimizedBySize=false;UnMinimize();}
// In the editor, clicks and drags are ignored while the pointer is outside the game view, so work
// in other panels cannot move the window.
if(Application.isEditor &&
	!pointerIsInsideGameView)return;
	// The assignment inside the test also records the click for OnDrawGizmos. Center-and-shrink
	// puts the window in the middle two thirds: a 1200x900 screen gives (200,150,800,600).
	if(CenterAndShrinkd=youClickedGUITexture(CenterAndShrinkGUITexture)){resize((int)screenResolution.x/6,(int)screenResolution.y/6,(int)(screenResolution.x/1.5f),(int)(screenResolution.y/1.5f));UnMinimize();
	size=SizeClass.CenterAndShrinkd;}if(maximized=youClickedGUITexture(maximizeGUITexture)){
	// The editor maximizes to the current screen size; players maximize to the display size found
	// by the last metrics query.
	if(Application.isEditor)resize(0,0,(int)screenResolution.x,(int)screenResolution.y);
	else{print("displayScreenResolution:"+displayScreenResolution);resize(0,0,(int)displayScreenResolution.x,(int)displayScreenResolution.y);}
	// camPixelRectVersion2 takes the maximized rect at once, so drags in this frame measure from
	// it. Every handle below follows the same pattern: a press stores the finger and an offset, a
	// drag rewrites part of newSize, and a release clears the finger and offset.
	UnMinimize();size=SizeClass.Maximized;camPixelRectVersion2=newSize;}if(minimized=youClickedGUITexture(minimizeGUITexture))Minimize();if(youClickedGUITexture(closeGUITexture))Application.Quit();if((int)size!=(int)SizeClass.Minimized){try{bool mouseReleased;
{var
v=v2NaN;
// The title-bar drag stores the offset from the pointer to the window's top-left, so the window
// moves with the pointer without jumping. Width and height stay those of the window at press time.
// outerViewport spans -2..2, well beyond the 0..1 view, so a drag keeps tracking after the pointer leaves
// the window.
if(pointerDown(0,TitleBar,ref fingerIDTB)){v=pointerPosition(outerViewport,fingerIDTB);mousePositionOnDownTBDifference=v-new
Vector2(camPixelRectVersion2.x, camPixelRectVersion2.y);TBvpWasPressed=true;}DevicePointerDraggedAtTB=pointerDragged(0,outerViewport,fingerIDTB);if(fingerIDTB >=0 && DevicePointerDraggedAtTB && TBvpWasPressed){v=pointerPosition(outerViewport,fingerIDTB);if(pastMousePositionOnDownTB!=v){var
w=new
Vector2(v.x-mousePositionOnDownTBDifference.x,v.y-mousePositionOnDownTBDifference.y);newSize=new
Rect(Mathf.RoundToInt(w.x), Mathf.RoundToInt(w.y), (int)camPixelRectVersion2.width, (int)camPixelRectVersion2.height);}pastMousePositionOnDownTB=v;}mouseReleased=(Input.touches.Length==0 && Input.GetMouseButtonUp(0));if(mouseReleased ||
pointerUp(0,fingerIDTB)){TBvpWasPressed=false;fingerIDTB=-1;mousePositionOnDownTBDifference=v2NaN;}}{var
w=Vector2.zero;
// The bottom-right corner stores the offset from the pointer to the corner, and a drag rewrites
// only width and height. Example: rect (100,200,500,400) pressed at (590,590) gives offset
// (10,10); dragging to (640,650) gives 640-100+10 = 550 by 650-200+10 = 460. Negative sizes clamp
// to 0, and a zero result is ignored.
var v=v2NaN;if(pointerDown(0,BottomRightCorner,ref
fingerIDBR)){BRvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDBR);mousePositionOnDownBRDifference=new
Vector2(camPixelRectVersion2.x+camPixelRectVersion2.width,camPixelRectVersion2.y+camPixelRectVersion2.height)-v;}DevicePointerDraggedAtBR=pointerDragged(0,outerViewport,fingerIDBR);if(fingerIDBR >=0 && DevicePointerDraggedAtBR && BRvpWasPressed){v=pointerPosition(outerViewport,fingerIDBR);w=new
Vector2(v.x-camPixelRectVersion2.x+mousePositionOnDownBRDifference.x,v.y-camPixelRectVersion2.y+mousePositionOnDownBRDifference.y);if(w.x<0)w.x=0;if(w.y<0)w.y=0;if(w!=Vector2.zero && pastMousePositionOnDownBR!=v){newSize.width=w.x;newSize.height=w.y;}pastMousePositionOnDownBR=v;}if(mouseReleased || pointerUp(0,fingerIDBR)){BRvpWasPressed=false;mousePositionOnDownBRDifference=v2NaN;fingerIDBR=-1;}}{var
v=v2NaN;if(pointerDown(0,TopRightCorner,ref
fingerIDTR))
{TRvpWasPressed=true;
// Seeding the last position with the press point stops the first drag frame from acting when the
// pointer has not moved.
v=
pastMousePositionOnDownTR=pointerPosition(outerViewport,fingerIDTR);
// The offset is from the pointer to the top-right corner, taken at press time.
mousePositionOnDownTRDifference=new
Vector2(camPixelRectVersion2.x+camPixelRectVersion2.width,camPixelRectVersion2.y)-v;}DevicePointerDraggedAtTR=pointerDragged(0,outerViewport,fingerIDTR);if(fingerIDTR >=0 && DevicePointerDraggedAtTR && TRvpWasPressed){v=pointerPosition(outerViewport,fingerIDTR);
var
wx=v.x-camPixelRectVersion2.x+mousePositionOnDownTRDifference.x;if(wx<0)wx=0;var
hy=camPixelRectVersion2.y+camPixelRectVersion2.height;
// The new top is clamped to the display, and the height is taken from the fixed bottom edge, so
// only the top and right move. Example: rect (100,200,500,400) pressed at (595,205) gives offset
// (5,-5); dragging to (645,150) gives width 550, y 145 and height 600-145 = 455.
if(wx>0 && hy>0 && pastMousePositionOnDownTR!=v){newSize.y=(int)Mathf.Clamp(v.y+mousePositionOnDownTRDifference.y,0,displayScreenResolution.y);newSize.width=
	wx
	;newSize.height=
	hy
	-newSize.y;}pastMousePositionOnDownTR=v;}if(mouseReleased || pointerUp(0,fingerIDTR))
{TRvpWasPressed=false;mousePositionOnDownTRDifference=v2NaN;fingerIDTR=-1;}}{var
v=v2NaN;if(pointerDown(0,TopLeftCorner,ref
fingerIDTL))
{TLvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDTL);mousePositionOnDownTLDifference=v-new
Vector2(camPixelRectVersion2.x,camPixelRectVersion2.y);}DevicePointerDraggedAtTL=pointerDragged(0,outerViewport,fingerIDTL);if(fingerIDTL >=0 && DevicePointerDraggedAtTL && TLvpWasPressed){v=pointerPosition(outerViewport,fingerIDTL);
var
cx=camPixelRectVersion2.x+camPixelRectVersion2.width;var
cy=camPixelRectVersion2.y+camPixelRectVersion2.height;
// The top-left corner moves x and y together, and width and height come from the fixed right and
// bottom edges. Example: pressing at (105,205) on rect (100,200,500,400) and dragging to (55,155)
// gives (50,150,550,450).
if(pastMousePositionOnDownTL!=v){newSize.x=v.x-mousePositionOnDownTLDifference.x;newSize.y=v.y-mousePositionOnDownTLDifference.y;newSize.width=cx-newSize.x;newSize.height=cy-newSize.y;}pastMousePositionOnDownTL=v;}if(mouseReleased || pointerUp(0,fingerIDTL)){TLvpWasPressed=false;mousePositionOnDownTLDifference=v2NaN;fingerIDTL=-1;}}{var
v=v2NaN;if(pointerDown(0,BottomLeftCorner,ref
fingerIDBL)){BLvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDBL);mousePositionOnDownBLDifference=new
Vector2(v.x-camPixelRectVersion2.x,camPixelRectVersion2.y+camPixelRectVersion2.height-v.y);}DevicePointerDraggedAtBL=pointerDragged(0,outerViewport,fingerIDBL);if(fingerIDBL >=0 && DevicePointerDraggedAtBL && BLvpWasPressed){v=pointerPosition(outerViewport,fingerIDBL);var
cx=camPixelRectVersion2.x+camPixelRectVersion2.width;if(pastMousePositionOnDownBL!=v){newSize.x=v.x-mousePositionOnDownBLDifference.x;
// The bottom-left corner moves the left edge, with the right edge fixed; its height grows from the
// unchanged top. Example: pressing at (105,595) on rect (100,200,500,400) and dragging to (55,655)
// gives x 50, width 550 and height 655-200+5 = 460.
newSize.width=cx-newSize.x;newSize.height=v.y-newSize.y+mousePositionOnDownBLDifference.y;}pastMousePositionOnDownBL=v;}if(mouseReleased || pointerUp(0,fingerIDBL)){BLvpWasPressed=false;mousePositionOnDownBLDifference=v2NaN;fingerIDBL=-1;}}{var
v=v2NaN;if(pointerDown(0,TopBorder,ref
fingerIDT)){
// Only the y part of this offset is used: it is the distance from the pointer to the top edge.
TvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDT);mousePositionOnDownTDifference=new
Vector2(camPixelRectVersion2.x+camPixelRectVersion2.width,camPixelRectVersion2.y)-v;}DevicePointerDraggedAtT=pointerDragged(0,outerViewport,fingerIDT);if(fingerIDT >=0 && DevicePointerDraggedAtT && TvpWasPressed){v=pointerPosition(outerViewport,fingerIDT);var
cy=camPixelRectVersion2.y+camPixelRectVersion2.height;if(pastMousePositionOnDownT!=v){newSize.y=v.y+mousePositionOnDownTDifference.y;
	// The top edge moves while the bottom stays fixed. Example: pressing at y 205 on rect y 200,
	// height 400, and dragging to y 155 gives y 150 and height 450.
	newSize.height=cy-newSize.y;}pastMousePositionOnDownT=v;}if(mouseReleased || pointerUp(0,fingerIDT)){TvpWasPressed=false;mousePositionOnDownTDifference=v2NaN;fingerIDT=-1;}}{var
v=v2NaN;if(pointerDown(0,BottomBorder,ref fingerIDB)){BvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDB);mousePositionOnDownBDifference=new
Vector2(0,camPixelRectVersion2.y+camPixelRectVersion2.height-v.y);}DevicePointerDraggedAtB=pointerDragged(0,outerViewport,fingerIDB);if(fingerIDB >=0 && DevicePointerDraggedAtB && BvpWasPressed){v=pointerPosition(outerViewport,fingerIDB);if(pastMousePositionOnDownB!=v){
// The bottom edge changes only the height. Example: pressing at y 595 and dragging to y 655 on a
// window whose top is at 200 gives height 460.
newSize.height=v.y+mousePositionOnDownBDifference.y-newSize.y;}pastMousePositionOnDownB=v;}if(mouseReleased || pointerUp(0,fingerIDB)){BvpWasPressed=false;mousePositionOnDownBDifference=v2NaN;fingerIDB=-1;}}{var
v=v2NaN;if(pointerDown(0 ,LeftBorder ,ref
fingerIDL)){LvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDL);mousePositionOnDownLDifference=v-new
Vector2(camPixelRectVersion2.x,camPixelRectVersion2.y);}DevicePointerDraggedAtL=pointerDragged(0,outerViewport,fingerIDL);if(fingerIDL >=0 && DevicePointerDraggedAtL && LvpWasPressed){v=pointerPosition(outerViewport,fingerIDL);var
cx=camPixelRectVersion2.x+camPixelRectVersion2.width;
// The left edge moves x while the right edge stays fixed. Example: pressing at x 105 and dragging
// to x 55 on rect x 100, width 500 gives x 50 and width 550.
if(pastMousePositionOnDownL!=v){newSize.x=v.x-mousePositionOnDownLDifference.x;newSize.width=cx-newSize.x;}pastMousePositionOnDownL=v;}if(mouseReleased || pointerUp(0,fingerIDL)){LvpWasPressed=false;mousePositionOnDownLDifference=v2NaN;fingerIDL=-1;}}{var
v=v2NaN;if(pointerDown(0,RightBorder,ref fingerIDR)){RvpWasPressed=true;v=pointerPosition(outerViewport,fingerIDR);mousePositionOnDownRDifference=new
Vector2(camPixelRectVersion2.x+camPixelRectVersion2.width,camPixelRectVersion2.y)-v;}DevicePointerDraggedAtR=pointerDragged(0,outerViewport,fingerIDR);if(fingerIDR >=0 && DevicePointerDraggedAtR && RvpWasPressed){v=pointerPosition(outerViewport,fingerIDR);var
wx=v.x-camPixelRectVersion2.x+mousePositionOnDownRDifference.x;if(wx<0)wx=0;var
hy=camPixelRectVersion2.y+camPixelRectVersion2.height;
// The right edge changes only the width, clamped at 0. A width of 0 is ignored.
if(wx>0 && hy>0 && pastMousePositionOnDownR!=v)
{newSize.width=wx;}pastMousePositionOnDownR=v;}if(mouseReleased || pointerUp(0,fingerIDR)){RvpWasPressed=false;mousePositionOnDownRDifference=v2NaN;fingerIDR=-1;}}var
sizeChanged=camPixelRectVersion2!=newSize;
bool
resizeAllowed=true;if(Application.isEditor &&
!pointerIsInsideGameView)resizeAllowed=false;if(sizeChanged && resizeAllowed){
// A resize goes through only if the mouse moved since the previous frame, or if touches are down
// now and were down last frame. previousTouches is compared to Input.touches by array reference,
// not by contents.
if(displayPointerPosition!=previousPointerPosition
	&& Input.mousePresent
			|| (previousTouches.Length>0 &&
			previousTouches!=Input.touches &&
			Input.touches.Length>0
			)){
size=SizeClass.Resized;
resize((int)newSize.x,(int)newSize.y,(int)newSize.width,(int)newSize.height);
}
}
// A size that resize did not take (negative, NaN from a pointer outside outerViewport, or too small) is
// dropped, so the next drag starts from the window as it is.
if(newSize!=windowRectAfterResize)newSize=camPixelRectVersion2;
else	camPixelRectVersion2=newSize;
}catch(Exception e){print(e);}}
// These readings are taken after all the handling, so the next frame's motion test compares
// against where the pointer was at the end of this frame.
previousPointerPosition=displayPointerPosition;previousTouches=Input.touches;lateUpdated=true;}

static
void debug(object s){debug(s,false);}
public static void debug(object s,bool
replace){
}

/// <summary>
/// The form without arguments passes false.
/// </summary>
void
NonViewportOfGameViewIsTransparent(){NonViewportOfGameViewIsTransparent(false);}
/// <summary>
/// OnDestroy and OnApplicationQuit both reset the drawing region. DrawingRegionIsReset makes the
/// second call return at once, until NonViewportOfGameViewIsTransparent clears the flag again.
/// </summary>
void
OnDestroy(){ResetDrawingRegion();}
void
OnApplicationQuit(){ResetDrawingRegion();}
IntPtr
GetUnityEditorWindow(){return IntPtr.Zero;}
	void
	ResetDrawingRegion(){if(DrawingRegionIsReset)return;
	DrawingRegionIsReset=true;}
	void
	NonViewportOfGameViewIsTransparent(bool
	force){DrawingRegionIsReset=false;
	if(size==SizeClass.Maximized && !OnSceneViewMouseDrag)return;
	}

	/// <summary>
	/// Only a built player reads the file, line by line through Java's BufferedReader, adding "\n"
	/// after each line, so this depends on a Java runtime being present. The editor gets an empty
	/// string.
	/// </summary>
	string
	readFile(string
	filename){string text=string.Empty;if(Application.isPlaying &&
	!Application.isEditor){string
	line=string.Empty;
	var
	file=new AndroidJavaObject("java.io.FileReader",filename);var
	bufferedReader=new
	AndroidJavaObject("java.io.BufferedReader",file);while ((line =
	bufferedReader.Call<string>("readLine")) != null){text = text +
	line + nl;}
	}return
	text;}

	/// <summary>
	/// Only the editor processes GUI events here; a built player returns at once.
	/// </summary>
	void OnGUI(){
	if(!Application.isEditor &&
	Application.isPlaying)return;
	// The position and the game-view test are taken before Repaint and Layout are filtered out, so
	// those frequent events still keep them current. Edges count as inside.
	EventcurrentmousePosition=Event.current.mousePosition;pointerIsInsideGameView=EventcurrentmousePosition.x
		>= 0 && EventcurrentmousePosition.x <= Screen.width &&
		EventcurrentmousePosition.y >= 0 &&
		EventcurrentmousePosition.y <= Screen.height;
	var
	etype=Event.current.type;
	if(etype==EventType.Repaint || etype==EventType.Layout)
		return;
	var editor=Application.isEditor;
	// Every event that gets this far rewrites all four flags, so each one holds only until the
	// next non-layout event.
	OnGameViewMouseDown=editor&&(etype==EventType.MouseDown);OnGameViewMouseDrag=editor&&(etype==EventType.MouseDrag);OnGameViewMouseUp=editor&&(etype==EventType.MouseUp);OnGameViewMouseMove=editor&&(etype==EventType.MouseMove);
	}

	/// <summary>
	/// Draws a scrolling red debug panel, but only when gui is set. It sits at (350,200), or at the
	/// top-left on Android in play mode, and its scroll area is twice the screen size.
	/// </summary>
	void DebugGUI(){if(!gui)return;GUI.color=Color.red;var
x=350;var
y=200;
	if(Application.platform==RuntimePlatform.Android &&
	Application.isPlaying){x=y=0;}
	scrollPosition=GUI.BeginScrollView(new
	Rect(x,y,400,200),scrollPosition,new Rect(0, 0, screenResolution.x *
	2, screenResolution.y * 2), true, true);var
	touchesString=string.Empty;foreach(Touch t in
		Input.touches){touchesString+=nl+""+t.fingerId+":"+t.position+":"+t.phase;}var
		dstr=string.Empty;dstr=Time.time+nl+"Input.mousePosition:"+Input.mousePosition;dstr+=nl+"touchphases:"+touchesString;dstr+=nl+"EventcurrentmousePosition:"+EventcurrentmousePosition;GUI.Label(new
	Rect(25, 25, screenResolution.x * 2, screenResolution.y * 2),"" + nl +"Input.mousePosition:"+Input.mousePosition+nl+"Event.current.mousePosition:"+Event.current.mousePosition+nl
+"cam.rect:"+cam.rect+nl+"cam.pixelRect:"+cam.pixelRect+nl+"GetWindowRectAfterResize:"+windowRectAfterResize+nl+"pixelsInBorder:"+pixelsInBorder+nl+"cm:"+cm+nl+"cm.x:"+cm.x+nl+"cm.y:"+cm.y+nl+"LeftBorder:"+LeftBorder.transform.localScale.x+":"+LeftBorder.transform.localScale.x+nl+"pixelsInBorder/GetWindowRectAfterResize.width:"+(pixelsInBorder/windowRectAfterResize.width)+nl+"pixelsInBorder/GetWindowRectAfterResize.height:"+(pixelsInBorder/windowRectAfterResize.height)+nl+"GetSystemDpi:"+GetSystemDpi()+nl+"GetRealSystemDpi:"+GetRealSystemDpi()+nl+"touchphases:"+touchesString
+nl+"displayPointerPosition:"+displayPointerPosition);GUI.EndScrollView();}

/// <summary>
/// Builds an OpenGL-style off-center perspective matrix from the frustum edges at the near plane.
/// The -1 in the bottom row makes w equal -z for the perspective divide.
/// </summary>
static Matrix4x4
PerspectiveOffCenter(float left, float right, float bottom,float
top, float near, float far){var x = 2.0F * near / (right -
left);var y = 2.0F * near / (top - bottom);var a = (right + left) /
(right - left);var b = (top + bottom) / (top - bottom);var c =
-(far + near) / (far - near);var d = -(2.0F * far * near) / (far -
near);
float e = -1;Matrix4x4 m;m = new Matrix4x4 ( );m[0, 0] = x;m[0, 1] =
0;m[0, 2] = a;m[0, 3] = 0;m[1, 0] = 0;m[1, 1] = y;m[1, 2] = b;m[1,
3] =0;m[2,0]=0;m[2,1]=0;m[2,2]=c;m[2,3]=d;m[3,0]=0;m[3,1]=0;m[3,2]=e;m[3,3]=0;
  // Example: edges -0.4, 0.4, -0.2 and 0.2 with near 1 and far 10 give x 2.5, y 5, a and b 0, c
  // -11/9 and d -20/9.
  return m;}

  /// <summary>
  /// OnGUI sets the game-view flags while in the editor, and the pointer helpers read them
  /// alongside Input. selected is the last Camera2 whose gizmos were drawn selected.
  /// </summary>
  [HideInInspector]public bool
  OnGameViewMouseDown;[HideInInspector]public bool
  OnGameViewMouseDrag;[HideInInspector]public bool
  OnGameViewMouseUp;[HideInInspector]public bool
  OnGameViewMouseMove;[HideInInspector]public bool
  OnSceneViewMouseDown;[HideInInspector]public bool
  OnSceneViewMouseDrag;[HideInInspector]public bool
  OnSceneViewMouseUp;[HideInInspector]public bool
  OnSceneViewMouseMove;[HideInInspector]public bool
  pointerIsInsideGameView;bool DrawingRegionIsReset;Vector2
  GameViewSize;public static Camera2
  selected;

  /// <summary>
  /// Draws the window frustum as a rectangle at the far plane with lines to the near point, and the
  /// display's rectangle at the far plane around it.
  /// </summary>
  void
  OnDrawGizmosSelected(){
selected=this;var
tl=transform.TransformPoint(new Vector3(left.x,top.y,far.z));var
tr=transform.TransformPoint(new Vector3(right.x,top.y,far.z));var
bl=transform.TransformPoint(new Vector3(left.x,down.y,far.z));var
br=transform.TransformPoint(new Vector3(right.x,down.y,far.z));var
focus=transform.TransformPoint(near);
	Gizmos.color=new
	Color(1,1,1,.5f);Gizmos.DrawLine(tl,tr);Gizmos.DrawLine(tl, bl);Gizmos.DrawLine(tr,
	br);Gizmos.DrawLine(bl,br);Gizmos.DrawLine(tl,
		focus);Gizmos.DrawLine(bl, focus);Gizmos.DrawLine(tr, focus);Gizmos.DrawLine(br,
		focus);var dtl=transform.TransformPoint(new
		Vector3(DeviceDisplayleft.x,DeviceDisplaytop.y,far.z));var
		dtr=transform.TransformPoint(new
		Vector3(DeviceDisplayright.x,DeviceDisplaytop.y,far.z));var
		dbl=transform.TransformPoint(new
		Vector3(DeviceDisplayleft.x,DeviceDisplaybottom.y,far.z));var
		dbr=transform.TransformPoint(new
		Vector3(DeviceDisplayright.x,DeviceDisplaybottom.y,far.z));Gizmos.DrawLine(dtl,dtr);Gizmos.DrawLine(dtl,
		dbl);Gizmos.DrawLine(dtr,dbr);Gizmos.DrawLine(dbl,dbr);
	}

	public void
	SetScale(Transform t,Vector3 v){SetScale(t,v.x,v.y,v.z);}
	public static
	void
	debug2(object a){debug(a,true);}
	/// <summary>
	/// The given values are written as localScale; NaN or infinite scales leave the transform
	/// unchanged.
	/// </summary>
	public void
	SetScale(Transform t,float x,float y,float z){if(float.IsNaN(x) ||
	float.IsNaN(y) || float.IsNaN(z))return;if(float.IsInfinity(x) ||
	float.IsInfinity(y) || float.IsInfinity(z))
	return;var
	ls=Vector3.one;t.localScale=new Vector3(x*ls.x,y*ls.y,z*ls.z);
	  }

	/// <summary>
	/// Besides drawing gizmos, this is where the camera rect and projection are set each frame,
	/// because SetInitialSize, SetRect and LateUpdate call it directly. dt is the display height
	/// and dr the display width, in local units.
	/// </summary>
	void
	OnDrawGizmos(){if(!gizmos)return;
	// In the editor with the pointer outside the game view, the rect comes from where the window
	// frame sits in the display frame, so edits to these points drive the camera. Example: display
	// x -4..4 and window x -2..2 give rect x 0.25 and width 0.5.
	var dt = Vector3.Distance(
DeviceDisplaytop,DeviceDisplaybottom);var dr =
DeviceDisplayright.x-DeviceDisplayleft.x;if(!pointerIsInsideGameView
                        && Application.isEditor){cam.rect=new
                            Rect((left.x-DeviceDisplayleft.x)/dr,Vector3.Distance(DeviceDisplaybottom,
                        down) /
					dt,(right.x-left.x)/dr,Vector3.Distance(down,top)/dt);NonViewportOfGameViewIsTransparent(true);}else
				if(pointerIsInsideGameView && Application.isEditor ||
				Application.isPlaying){var cr=cam.rect;
					// Outside the Windows editor, the rect resize computed against the full
					// display is used instead of cam.rect.
					if(Application.platform != RuntimePlatform.WindowsEditor)
					cr = camWindowRectFrom0to1;
					// The window frame's right edge follows the rect width: width 0.5 across a
					// display 8 wide, starting at -4, gives 0.
					topright.x=bottomright.x=right.x=dr*cr.width + left.x;
					// The bottom edge follows the rect height: height 0.5 of a display 4 tall,
					// from top 2, gives 0.
					bottomleft.y=bottomright.y=down.y=-cr.height*dt + top.y;
					// The display top is placed so that the window height over the display height
					// equals the rect height. A window 2 tall at height 0.5 gives a display 4
					// tall.
					DeviceDisplaytopleft.y=DeviceDisplaytopright.y=DeviceDisplaytop.y=Vector3.Distance(down, top) / cr.height + DeviceDisplaybottom.y;
					DeviceDisplaytopleft.x=DeviceDisplaybottomleft.x=DeviceDisplayleft.x = -cr.x*dr+left.x;
					// While a top, left or title-bar drag is active, or a button was clicked this
					// frame, the display frame's right and bottom are also recomputed from the
					// rect. This keeps the window frame fixed while the display frame moves around
					// it.
					if(TLvpWasPressed || TRvpWasPressed || TvpWasPressed || LvpWasPressed || TBvpWasPressed || CenterAndShrinkd || maximized || minimized){
					DeviceDisplaytopleft.x=DeviceDisplaybottomleft.x=DeviceDisplayleft.x = -cr.x*dr+left.x;
					DeviceDisplaytopright.x=DeviceDisplaybottomright.x=DeviceDisplayright.x=(right.x-left.x)/cr.width+DeviceDisplayleft.x;
					DeviceDisplaybottomleft.y=DeviceDisplaybottomright.y=DeviceDisplaybottom.y=-cr.y*dt+down.y;
					DeviceDisplaytopleft.y=DeviceDisplaytopright.y=DeviceDisplaytop.y=Vector3.Distance(down, top) / cr.height + DeviceDisplaybottom.y;
					}
				}
	var ls=transform.lossyScale;
	// The frustum edges are scaled by the transform's lossyScale and the margin factors. With the
	// defaults, that is x -0.4..0.4 and y -0.2..0.2 at near 1.
	var m=PerspectiveOffCenter(ls.x*mleft*left.x,ls.x*mright*right.x,ls.y*mdown*down.y,ls.y*mtop*top.y,ls.z*near.z,ls.z*far.z);
	if(customProjection!=Matrix4x4.zero)m=customProjection;
	// The clip planes take near.z and far.z unscaled, while the matrix uses scaled values, so they
	// match only at a z scale of 1.
	cam.projectionMatrix=m;cam.nearClipPlane=near.z;cam.farClipPlane=far.z;
	}
}
