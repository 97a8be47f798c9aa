using System;
using System.Collections;
using System.Collections.Generic;

namespace Dranefen.PluginsInterface.AutoDesigner {
	/// <summary>
	/// Ov: Represents a list of layer dependencies.
	/// <para>Pl: Reprezentuje listę zależności warstwy.</para>
	/// </summary>
	public class LayerDependsOnList : IEnumerable<Layer> {
		/// <summary>
		/// Duplicates are not filtered; adding the same layer twice lists it twice on both sides.
		/// </summary>
		protected List<Layer> m_Dependencies = new List<Layer>();
		private Layer m_Owner;

		/// <summary>
		/// Internal so only Layer creates these lists, tied to their owner.
		/// </summary>
		internal LayerDependsOnList(Layer m_Owner) {
			this.m_Owner = m_Owner;
		}

		/// <summary>
		/// Ov: Adds dependencies to the list. Linear algorithm - eg. container["red"],container["green"],container["blue"].
		/// <para>Pl: Dodaje zależności do listy. Algorytm liniowy - np. container["red"],container["green"],container["blue"].</para>
		/// </summary>
		/// <param name="container">Ov: LayersContainer from wherer to take keys.
		/// <para>Pl: LayersContainer z którego ekstrahowane są klucze.</para></param>
		/// <param name="strings">Ov: Array to take layers from.
		/// <para>Pl: Tablica warstw z której pobierane są klucze.</para></param>
		internal virtual void AddRange(global::Dranefen.PluginsInterface.AutoDesigner.LayersContainer container, string[] strings) {
			if (container != null && strings != null) {
				foreach (string s in strings) {
					Layer tmp = container[s];
					m_Dependencies.Add(tmp);
					// Keeps both directions in step: the owner is recorded as a dependent of each
					// layer added.
					tmp.DependentBy.AddRange(m_Owner);
				}
			}
		}

		/// <summary>
		/// Ov: Adds dependencies to the list. Linear algorithm - eg. new Layer[]{container["red"],container["green"],container["blue"]}.
		/// <para>Pl: Dodaje zależności do listy. Algorytm liniowy - np. new Layer[]{container["red"],container["green"],container["blue"]}.</para>
		/// </summary>
		/// <param name="layers">Ov: Array to take layers from.
		/// <para>Pl: Tablica warstw z której pobierane są klucze.</para></param>
		internal virtual void AddRange(params Layer[] layers) {
			if (layers != null) {
				// A null element in the array throws when its DependentBy is read, leaving the
				// earlier elements already added.
				foreach (Layer layer in layers) {
					m_Dependencies.Add(layer);
					layer.DependentBy.AddRange(m_Owner);
				}
			}
		}

		/// <summary>
		/// Ov: Gets the layer at the specified position in list [Read Only]
		/// <para>Pl: Pobiera warstwę w określonej pozycji na liście [Tylko do odczytu]</para>
		/// </summary>
		/// <value>Layer in specific index</value>
		/// <exception cref="ArgumentOutOfRangeException">Throws <see cref="ArgumentOutOfRangeException">ArgumentOutOfRangeException</see> if the index is out of range.</exception>
		public Layer this[int index] {
			get {
				return m_Dependencies[index];
			}
		}

		/// <summary>
		/// Ov: Gets the count of dependencies in the list.
		/// <para>Pl: Pobiera liczbę zależności na liście.</para>
		/// </summary>
		/// <value>Count of dependencies. [Read Only]<para>Liczba zależności. [Tylko do odczytu]</para></value>
		public int Count {
			get {
				return m_Dependencies.Count;
			}
		}

		/// <summary>
		/// Ov: Gets LayerDependsOnList items enumerator.
		/// <para>Pl: Pobiera enumerator wpisów listy LayerDependsOnList.</para>
		/// </summary>
		/// <value>[Read Only]<para>[Tylko do odczytu]</para></value>
		public IEnumerator<Layer> GetEnumerator() {
			return m_Dependencies.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return m_Dependencies.GetEnumerator();
		}

		/// <summary>
		/// Gets a value indicating whether all dependency layers are visible.
		/// </summary>
		public bool DependenciesVisible {
			// True when the list is empty.
			get {
				foreach (Layer l in m_Dependencies) {
					if (!l.Visible) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the dependency list owner.
		/// </summary>
		public Layer Owner {
			get { return m_Owner; }
		}
	}
}
