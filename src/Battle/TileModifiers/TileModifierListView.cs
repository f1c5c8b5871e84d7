/*
 * Shows one indicator per kind of tile modifier present on a beast. SetBeast hides every indicator
 * and hooks the beast's modifier-type added and removed events, which show or hide the view
 * matching that type. Types with no matching view are ignored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;

namespace BeastBreaker.Battle.TileModifiers
{    
    public class TileModifierListView : MonoBehaviour
    {
        [SerializeField] private TileModifierView[] modifierViews;
        
        private Beast beast;
        
        
        public void SetBeast(Beast beast)
        {
            this.beast = beast;
            beast.onTileModifierTypeAdded += OnTileModifierAdded;
            beast.onTileModifierTypeRemoved += OnTileModifierRemoved;

            foreach (TileModifierView modifierView in modifierViews)
            {
                modifierView.Hide();
            }
        }
        

        private void OnDestroy()
        {
            if (beast == null)
            {
                return;
            }

            beast.onTileModifierTypeAdded -= OnTileModifierAdded;
            beast.onTileModifierTypeRemoved -= OnTileModifierRemoved;
        }


        private async Task OnTileModifierAdded(Type type)
        {
            TileModifierView view = GetView(type);

            if (view == null)
            {
                return;
            }
            
            view.Show();
        }


        private async Task OnTileModifierRemoved(Type type)
        {
            TileModifierView view = GetView(type);
            
            if (view == null)
            {
                return;
            }
            
            view.Hide();
        }
        
        
        private TileModifierView GetView(Type type)
        {
            // Matches the prefab's exact runtime type, so a subclass of a listed modifier finds no
            // view; with two matching views only the first in the array is used.
            return modifierViews.FirstOrDefault(x => x.IsModifierType(type));
        }
    }
}
