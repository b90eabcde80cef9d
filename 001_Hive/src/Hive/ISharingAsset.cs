namespace Hive
{
    /// <summary>
    /// Определяет присутсвие текстовой части ассета (подпись)
    /// </summary>
    public interface ISharingAsset
    {
        /// <summary>
        /// Подпись
        /// </summary>
        string Caption { get; set; }
        
        /// <summary>
        /// Текст
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Поделиться с помощью оконного диалога
        /// </summary>
        void Share(ShareDialogOptions options, SharingResultDelegate callback = null);

        /// <summary>
        /// Поделиться с помощью оконного диалога
        /// </summary>
        void Share(SharingResultDelegate callback = null);

        /// <summary>
        /// Сохранить в галлерею
        /// </summary>
        void SaveToGallery(SharingResultDelegate callback = null);
        /// <summary>
        /// Поделиться в Instagram
        /// </summary>
        void ShareToInstagram(bool openAppStore, SharingResultDelegate callback = null);

        /// <summary>
        /// Поделиться в Instagram
        /// </summary>
        void ShareToInstagram(SharingResultDelegate callback = null);
    }
}
