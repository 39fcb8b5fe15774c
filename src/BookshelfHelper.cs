/// <summary>
/// 泡風呂の色
/// </summary>
public enum BubbleBathColor
{
    White = 0,
    Red,
    Green
}
/// <summary>
/// バタフライの状態
/// </summary>
public enum ButterflyState
{
    Idle = 0,
    Flight,
    Stopped
}

/// <summary>
/// 洋服アイテムスロットの種類
/// </summary>
public enum ClothingItemSlotType
{
    /// <summary>
    /// Slot values are explicit and sparse (0, 1, 2, 7, 10), so give any new slot its own explicit
    /// number rather than relying on declaration order.
    /// </summary>
    Head = 0,
    Hair = 1,
    Helmet = 2,
    Torso = 7,
    Back = 10

}

/// <summary>
/// No explicit values here, so Fish is 0, Bowl 1 and Tank 2; reordering the members changes their
/// numbers.
/// </summary>
public enum FishItemType
{
    Fish, Bowl, Tank
}
/// <summary>
/// かたつむりの状態
/// </summary>
public enum SnailState
{
    Idle = 0,
    Moving,
    Hiding,
    Turning,
    Appearing,
    EndTurning,
    BeginTurning
}
/// <summary>
/// スニフフィーアイテムの種類
/// </summary>
public enum SnuffyToyType
{
    Ball,
    Bone,
    Stick,
    Treat
}
/// <summary>
/// おもちゃアイテムの種類
/// </summary>
public enum ToyItemType
{
    Kite,
    Scooter,
    JackInBox,
    Blocks
}
/// <summary>
/// アイテムの種類
/// </summary>
public enum ItemType
{
    /// <summary>
    /// Unknown is 0, so an unset ItemType field reads as Unknown.
    /// </summary>
    Unknown = 0,
    Clothing = 1,
    Bath = 2,
    SnuffyToy = 3,
    Fish = 4,
    Toy = 5,
    Edible = 6,
    Seed = 7
}

public interface ICarriableView
{
    bool PreventFromCarrying { get; set; }
    void Carried();
    void Dropped();
}

/// <summary>
/// 日付設定の管理
/// </summary>
public interface IDatePicker
{
    System.DateTime date { get; set; }
}
/// <summary>
/// 天気
/// </summary>
public enum WeatherState
{
    Sun = 0,
    Rain
}
/// <summary>
/// インタラクトの管理
/// </summary>
public interface IInteractable
{
    bool HasActiveInteraction();
    void OnPointerDown(InputManager.MyTouch touch);
    void OnPointerDrag(InputManager.MyTouch touch);
    void OnPointerUp(InputManager.MyTouch touch);
    void OnPointerUpAsButton(InputManager.MyTouch touch);
}

/// <summary>
/// 時刻の管理
/// </summary>
public interface ITimePicker
{
    System.TimeSpan time { get; set; }
}

/// <summary>
/// モデルベースの管理
/// </summary>
public interface IViewBase<T>
{
    T Model { get; }
    string ModelId { get; }
}

/// <summary>
/// 開いている絵本のタイプ
/// </summary>
public enum EActivity
{
    /// <summary>
    /// 絵本
    /// </summary>
    Game=1,
    /// <summary>
    /// 導入
    /// </summary>
    Intro,
    /// <summary>
    /// ぬりえ
    /// </summary>
    Easy,
}
