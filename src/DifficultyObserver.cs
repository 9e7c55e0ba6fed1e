using UnityEngine;

public class DifficultyObserver : MonoBehaviour, ILoadable
{
    public static DifficultyObserver instance;

    /// <summary>
    /// Reset to zero each time it reaches _difficultyUpdateRate.
    /// </summary>
    private int _traveledTerrainCount; //считаем сколько пройденно террейнов для смены сложности

    [SerializeField]
    private int _currentDifficulty = 1;
    private int _maxDifficulty = 8; //максимальный диапазон сложности

    private int _difficultyUpdateRate = 1; //чичло соответствующее количеству проигрываемых террейнов для смены сложности

    public int Difficulty //возвращаем случайное значение в диапазоне сложности
    {
        get
        {
            // Random.Range on ints excludes the upper bound, so this yields current-1, current or
            // current+1; with current at 1 the result can be 0.
            return Random.Range(_currentDifficulty - 1, _currentDifficulty + 2);
        }
    }

    void Start()
    {
        instance = this;
        LoadParams();
        if (MainProto.instance != null && Application.loadedLevelName.Contains("Infinity"))
        {
            // Only Infinity scenes raise the cap; it is set after LoadParams, so loaded params do
            // not override it.
            _maxDifficulty = 18;
        }
    }

    void OnEnable()
    {
        //подписываем слушателя на событие "конец террейна"
        ProtoPlayer.instance.OnEndOfTerrain += CountTerrain;
    }

    void OnDisable()
    {
        //отписываем слушателя на событие "конец террейна"
        ProtoPlayer.instance.OnEndOfTerrain -= CountTerrain;
    }

    private void CountTerrain()
    {
        _traveledTerrainCount++;
        //делаем проверку пройденных террейнов
        if (_traveledTerrainCount == _difficultyUpdateRate) // если сравнялись обнуляем и повышаем сложность
        {
            _traveledTerrainCount = 0;

            // Difficulty rises by one per _difficultyUpdateRate terrains, e.g. a rate of 3 means 2
            // to 3 after the third terrain.
            if (_currentDifficulty < _maxDifficulty) //пока не достигли верхнего предела прибавляем
                _currentDifficulty++;

        }
    }

    public void LoadParams()
    {
        ProtoGameParams gameParams = ProtoGameParamsLoader.instance.game;

        //грузим из родильных параметров число для упоминавшегося выше процесса смены сложности
        _difficultyUpdateRate = gameParams.DifficultyUpdateRate;
    }


    public void SetDifficulty(int difficulty) //установка сложности извне (в данном случае установка сложности из цели)
    {
        // Not clamped to _maxDifficulty; AbstractGoal caps its own value at 8 before calling this.
        _currentDifficulty = difficulty;
    }

}
