namespace Hive.NativeDialogs
{
    /// <summary>
    /// Результат взаимодействия пользователя с диалогом
    /// </summary>
    public enum AlertDialogResult
    {
        None = 0,
        Ok = 1,
        Yes = Ok,
        No = 2,
        Cancel = 3,
    }

    /// <summary>
    /// Обработчик взаимодействия пользователя с диалогом
    /// </summary>
    /// <param name="result"></param>
    public delegate void AlertDialogDelegate(AlertDialogResult result);
}
