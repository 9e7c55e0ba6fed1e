using UnityEngine;

/// <summary>
/// Заполняет террейн случайным содержимым 
/// </summary>
public class GalraliaFragmentGenerator : DefaultGenerator
{

}
