using UnityEngine;

/// <summary>
/// Данные всплывающей подсказки
/// </summary>
public class PopupData {

    //Переменные вынесены в public специально
    public string ResourcesPath;//Путь до префаба всплывающей подсказки
    public Vector3 StartPos;//Где появится всплывающая подсказка
    
    /// <summary>
    /// Конструктор данных для всплывающей подсказки
    /// </summary>
    /// <param name="resourcesPath">Путь до префаба всплывающей подсказки</param>
    /// <param name="startPos">Где появится всплывающая подсказка</param>
	public PopupData(string resourcesPath, Vector3 startPos) {
        ResourcesPath = resourcesPath;
        StartPos = startPos;
	}
}
