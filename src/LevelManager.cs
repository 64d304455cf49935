using UnityEngine;

/// <summary>
/// One track segment: SceneSpawner places the next one at _End. The segment brings its gems back
/// when the gem timer has run out, and hands itself back to the pool once well behind.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public Transform _End;

    [SerializeField]
    private GameObject[] _Gems = new GameObject[0];

    private void OnEnable()
    {
        // Gems show only on the first segment enabled after the timer runs out, and that restarts
        // it; the Gem Increase upgrade shortens the wait.
        bool show = GameSettings._GemTime <= 0;
        if (show)
        {
            GameSettings._GemTime = 10f * GameSettings._GemIncrease;
        }

        for (int i = 0; i < _Gems.Length; i++)
        {
            _Gems[i].SetActive(show);
        }
    }

    private void Update()
    {
        // Once its end is 15 units behind the followers' start, the line props retire at, the
        // segment asks for the next one and goes back to the pool.
        if (_End.position.z < -15f)
        {
            SceneSpawner.instance.Spawn();
            gameObject.SetActive(false);
        }
    }
}
