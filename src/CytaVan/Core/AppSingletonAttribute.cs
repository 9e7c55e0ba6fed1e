using System;

namespace CytaVan.Core
{
    /// <summary>
    /// Аттрибут для Singletone, объект добавляется автоматически при переключении сцен
    /// </summary>
    public class AppSingletonAttribute : Attribute
    {

    }
}
