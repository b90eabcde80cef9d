
namespace PixelArt.Products {
  public interface IItemProduct {
    /// <summary>
    /// Постоянный идентификатор,
    /// И теагающий насквозь всю игру,
    /// Без него покупка потеряется,
    /// Он пригодится последующие лет сто.
    /// </summary>
    string ItemName { get; }
  }
}
