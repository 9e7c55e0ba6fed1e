/*
 * Chooses one block of terrain elements and generates it. CreateContent indexes by rnd into the
 * blocks whose difficulty equals the requested one, and falls back through CheckAlternates when
 * there is no such index or no such block. The chosen block becomes active and each of its
 * elements runs RandomizeContent. DisposeEContent cleans only the active block, and
 * _lastSuccessedBlock remembers the last choice so fallbacks can repeat it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Заполняет террейн случайным содержимым 
/// </summary>
public class DefaultGenerator : AbstractTerrainElement
{

    [System.Serializable]
    public struct Block
    {
        public int BlockDifficulty;
        public List<AbstractTerrainElement> _blockElement;
        public Block(List<AbstractTerrainElement> block)
        {
            _blockElement = block;
            BlockDifficulty = 0;
        }
        public void Generate()
        {
            if (_blockElement.Count != 0)
            {
                foreach (AbstractTerrainElement item in _blockElement)
                {
                    item.RandomizeContent();
                }
            }
        }
        public void Clean()
        {
            // Before any block is chosen the struct is default and its list is null, so this check
            // lets a dispose before generation do nothing.
            if (_blockElement != null)
            {
                foreach (AbstractTerrainElement item in _blockElement)
                {
                    item.DisposeEContent();
                }
            }
         
        }
    }

    public List<Block> GenBlockKit;
    
    [SerializeField]
    private bool _DontGenerate;
    [SerializeField]
    private bool _generateSomething = true;
    [SerializeField]
    private bool _generatePrevious = true;

    private Block _activeBlock;
    private Block _lastSuccessedBlock;


    public void CreateContent(int rnd, int difficulty)
    {
        
        // Matching is exact: a requested difficulty of 3 picks only blocks tagged 3.
        List<Block> pickedblock = GenBlockKit.FindAll(a => a.BlockDifficulty == difficulty);

        if (pickedblock.Count != 0)
        {
            // With 2 matching blocks and rnd 5, no block is indexed and the fallback path runs
            // instead.
            if (rnd < pickedblock.Count)
            {
                _lastSuccessedBlock = pickedblock[rnd];
                SetActiveBlock(_lastSuccessedBlock);
            }
            else
            {
                CheckAlternates(pickedblock);
            }
        }
        else
        {
            CheckAlternates(null);
        }
    }
    private void CheckAlternates(List<Block> picked)
    {
        Debug.Log("checking Alternates");
        // A non-null list tells a block that was really chosen from the default struct.
        if (_generatePrevious && _lastSuccessedBlock._blockElement != null)
        {
            
            SetActiveBlock(_lastSuccessedBlock);
            Debug.Log("generate last successed");
        }
        else
        {
            // Repeating the previous block takes priority over this flag, which applies only when
            // there is nothing to repeat.
            if (_DontGenerate)
            {
                Debug.Log("dontGenerate");
                return;
            }
            if (_generateSomething)
            {
                if (picked != null)
                {
                    Debug.Log("generate from picked");
                    _lastSuccessedBlock = picked[Random.Range(0, picked.Count)];
                    SetActiveBlock(_lastSuccessedBlock);
                }
                else
                {
                    // picked is null only when no block matched the difficulty, so any block from
                    // the whole kit is used.
                    RandomizeContent();
                    Debug.Log("FullRandom");
                }
            }
        }
    }

    private void SetActiveBlock(Block a)
    {
        _activeBlock = a;
        _activeBlock.Generate();
    }

    override public void RandomizeContent()
    {
        if (GenBlockKit != null && GenBlockKit.Count != 0)
        {
            // With an empty or null kit nothing is generated and the last block stays as it was.
            _lastSuccessedBlock = GenBlockKit[Random.Range(0, GenBlockKit.Count)];
            SetActiveBlock(_lastSuccessedBlock);
        }

    }

    override public void DisposeEContent()
    {
        // Before any generation this is the default block, which Clean treats as empty.
        _activeBlock.Clean();
    }
}
