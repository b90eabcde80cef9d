namespace Hive
{
    /// <summary>
    /// Опции диалога, определяющие доступные действия пользователю
    /// </summary>
    public enum ShareDialogOptions
    {
        /// <summary>
        /// не определено
        /// </summary>
        None = 0,

        /// <summary>
        /// Диалог не должен содержать действий для сервисов, устанавливаемым на текущем устройстве
        /// (например,: Сообщения, Почта на IOS)
        /// </summary>
        ExcludeLocalServices = 1 << 0,
        
        /// <summary>
        /// Диалог не должен содержать действий для сервисов, работающих через сеть (например: Facebook, Twitter., ...)
        /// </summary>
        ExcludeNetworkServices = 1 << 1,

        /// <summary>
        /// Опции по-умолчанию (все действия доступны пользователю)
        /// </summary>
        Default = None,
    }
}
