/*
 * Spawns one professor prefab from Resources/Profesorki at Awake, drawing names at random from the
 * shared GameStatic.introProfessorList so repeats are avoided across scenes. When that list is
 * empty it is refilled with every prefabProfessor name, and a loaded name is removed from it.
 */
using System.Collections.Generic;
using UnityEngine;


public class LoadScenePrefabProfessor : MonoBehaviour
{

    public GameObject[] prefabProfessor;

    List<GameObject> prefPro;
    bool ok;

    System.Random random=new System.Random();
    

    void Awake()
    {
        ok = false;
        if (GameStatic.introProfessorList.Count == 0)
        {

            foreach (GameObject pref in prefabProfessor)
            {
                GameStatic.introProfessorList.Add(pref.name);
            }
        }

        int prefIndex = random.Next(GameStatic.introProfessorList.Count);

        var prefName = GameStatic.introProfessorList[prefIndex];

        foreach (GameObject pref in prefabProfessor)
        {
            // ok keeps a second prefab with the same name from being loaded.
            if (prefName == pref.name && !ok)
            {
                ok = true;


                GameObject pro = (GameObject)Instantiate(Resources.Load("Profesorki/" + prefName));

                GameStatic.introProfessorList.RemoveAt(prefIndex);

                pro.name = prefName;
            }
        }


        // If the drawn name matches no prefab, a random prefab is loaded instead and matching
        // entries of its name are removed from the list.
        if (!ok)
        {
            int lp = random.Next(prefabProfessor.Length);
            prefName = prefabProfessor[lp].name;

            GameObject pro = (GameObject)Instantiate(Resources.Load("Profesorki/" + prefName));
            pro.name = prefName;

            for (var i = 0; i < GameStatic.introProfessorList.Count; i++)
            {
                if (GameStatic.introProfessorList[i] == prefName)
                {
                    GameStatic.introProfessorList.RemoveAt(i);
                }
            }
        }
        

    }
    

}
