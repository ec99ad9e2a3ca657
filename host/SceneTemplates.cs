using System;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Host
{
    /// <summary>Builders of the parts that several scenes hold.</summary>
    public abstract partial class HostScene
    {
        /// <summary>Adds a project component that is internal to its assembly, by its full name; setup sets the scene's own references, then the rest is filled.</summary>
        protected static Component AddByName(GameObject go, string typeName, Action<Component> setup = null)
        {
            var component = go.AddComponent(typeof(UnitView).Assembly.GetType(typeName, true));
            setup?.Invoke(component);
            Placeholders.Fill(component);
            return component;
        }

        /// <summary>The object, with a component of type T added (one a script looks up on it).</summary>
        protected static GameObject With<T>(GameObject go) where T : Component
        {
            go.AddComponent<T>();
            return go;
        }

        /// <summary>count sprite renderers on children named name1, name2, ...</summary>
        protected static SpriteRenderer[] Renderers(GameObject parent, string name, int count)
        {
            var renderers = new SpriteRenderer[count];
            for (int i = 0; i < count; i++)
                renderers[i] = Child(parent, name + (i + 1)).AddComponent<SpriteRenderer>();
            return renderers;
        }

        /// <summary>A card view: CardViewController with the child names the code looks up.</summary>
        protected static CardViewController CardView(GameObject parent, string name)
        {
            var go = Child(parent, name);
            foreach (var child in new[] { "Shadow", "CanUse", "CantUse" }) Child(go, child);
            return Add<CardViewController>(go);
        }

        /// <summary>
        /// A unit figure template (AnimationViewController.UnitPrefab), for the battle view of the Game
        /// and ReplayDebug scenes: UnitView on its Animator, the "Meshes" child it draws on, its buff
        /// icons, and a health and an armor bar with a variant per stat value. Its idle frames are blank
        /// files in data/Resources/Texture/Units.
        /// </summary>
        protected static GameObject UnitTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "Unit");
            go.AddComponent<Animator>();
            go.AddComponent<IdleAfterEachState>();
            var meshes = Child(go, "Meshes");
            meshes.AddComponent<SpriteRenderer>();
            Add<SpriteMaskedRenderer>(meshes);
            Add<UnitBuffViewHelper>(go);
            Add<UnitView>(go, c =>
            {
                c.HealthBar = Bar(go, "HealthBar", BarEnum.Toughness);
                c.ArmorBar = Bar(go, "ArmorBar", BarEnum.Armor);
            });
            return go;
        }

        /// <summary>The unit figure's animator controller: each state plays through at once and goes back to Idle.</summary>
        private sealed class IdleAfterEachState : MonoBehaviour
        {
            private void LateUpdate() => GetComponent<Animator>().Play("Idle");
        }

        /// <summary>A unit's bar with a variant (RefresherAgregator) for each stat value from 1 to 10.</summary>
        private static HealthBarController Bar(GameObject unit, string name, BarEnum stat)
        {
            var go = Child(unit, name);
            return Add<HealthBarController>(go, c =>
            {
                c.Stat = stat;
                c.Agregators = Enumerable.Range(1, 10).Select(i => Add<RefresherAgregator>(Child(go, i.ToString()))).ToList();
            });
        }
    }
}
