/*
 * Keeps the player's item inventory and four equipment slots, and totals the stat bonuses that
 * equipped items give. Items stack by id: adding an id already held raises that stack's count,
 * while a new id is appended and the list is re-sorted through MyWork.sortSmall. Using an item
 * lowers its count and drops the stack once it falls below one. init must run before anything
 * else, because building items, sorting and every stat lookup use the GameData, item library and
 * MyWork that it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using Map;

namespace Game
{
	public class PlayerData
	{
		GameData gd;
		MyWork w;
		/// <summary>
		/// One entry per item id; it is re-sorted only when a new id is appended.
		/// </summary>
		public List<Item> items = new List<Item> ();
		/// <summary>
		/// Slots are indexed by calcEquipIndex; a slot holding null or an item whose isNull is true
		/// counts as empty.
		/// </summary>
		public Item[] equip_items = new Item[4];
		ItemDataLib lib_i;
		[System.NonSerialized]
		public Chara playerCharaData;
		public SaveCharaData playerCharaDataSave = new SaveCharaData ();
		
		public void init (GameData gd)
		{
				this.gd = gd;
				lib_i = gd.lib_i;
				w = new MyWork ();
		}
		
		/// <summary>
		/// Builds an Item from the library only to match by id.
		/// </summary>
		public void addItem (int itemID, int num)
		{
				addItem (new Item (lib_i, itemID), num);
		}

		/// <summary>
		/// When a stack with the same id exists, only its count grows and the passed object is
		/// dropped; otherwise this object is stored with num overwriting its count. Example: held
		/// ids [3,7], adding id 5 appends and then sorts.
		/// </summary>
		public void addItem (Item item, int num)
		{
				foreach (Item i in items) {
						if (i.id == item.id) {
								i.addNum (num);
								return;
						}
				}
				item.num = num;
				items.Add (item);
				itemsSort ();
		}

		public void useItem (int itemID, int num)
		{
				useItem (new Item (lib_i, itemID), num);
		}

		/// <summary>
		/// An id that is not held does nothing. Holding 2 and using 3 leaves -1, which is below 1,
		/// so the stack is removed. The return right after Remove keeps the foreach from continuing
		/// over the changed list.
		/// </summary>
		public void useItem (Item item, int num)
		{
				foreach (Item i in items) {
						if (i.id == item.id) {
								i.addNum (-num);
								if (i.getNum () < 1) {
										items.Remove (i);
								}
								return;
						}
				}
		}

		/// <summary>
		/// Passes item positions and their ids to sortSmall, reads the result as old positions in
		/// their new order, and rebuilds the list from a copy.
		/// </summary>
		void itemsSort ()
		{
				int[] ids = new int[items.Count];
				int[] s_num = new int[items.Count];
				for (int i = 0; i < ids.Length; i++) {
						ids [i] = items [i].id;
						s_num [i] = i;
				}
				int[] sort = w.sortSmall (s_num, ids);
				Item[] tmp = items.ToArray ();
				items.Clear ();
				for (int i = 0; i < sort.Length; i++) {
						items.Add (tmp [sort [i]]);
				}
		}

		public int getItemNum (Item item)
		{
				foreach (Item i in items) {
						if (i.id == item.id) {
								return i.num;
						}
				}
				return 0;
		}

		/// <summary>
		/// Returns 0 when no stack matches.
		/// </summary>
		public int getItemNum (int id)
		{
				Item item = new Item (lib_i, id);
				foreach (Item i in items) {
						if (i.id == item.id) {
								return i.num;
						}
				}
				return 0;
		}

		/// <summary>
		/// Returns the first held item, in list order, whose library RESURECTION value is positive,
		/// or null if none.
		/// </summary>
		public Item getResurrectionItem ()
		{
				foreach (Item i in items) {
					
						if (lib_i.get (i.id, ItemDataLib.Para.RESURECTION) > 0) {
								return i;
						}
				}
				return null;
		}

		/// <summary>
		/// Swaps the item into its type's slot and returns the previous occupant, which may be
		/// null. A magic item also refreshes the battle magic button.
		/// </summary>
		public Item equip (Item item)
		{
				int index = calcEquipIndex (item.type);
				Item i_tmp = equip_items [index];
				equip_items [index] = item;
				if(item.type == Item.Type.EQUIP_MAGIC){
			Battle.Battle.upMagicButton();
				}
				return i_tmp;
		}
		
		// 装備と返したものを交換
		public void equipAndReturnItemBox (Item item)
		{
				// The item being equipped is not taken out of the inventory here. Only a real
				// previous item goes back, as one unit.
				Item rItem = equip (item);
				if (rItem == null || rItem.isNull ())
						return;
				else {
						addItem (rItem, 1);
				}
		}

		public Item getEquipItem (Item.Type type)
		{
				return equip_items [calcEquipIndex (type)];
		}

		/// <summary>
		/// EQUIP_WEPON maps to 0, and each later type maps to its offset from it, so only the four
		/// equip types land in range.
		/// </summary>
		public int calcEquipIndex (Item.Type type)
		{
				return (int)type - (int)Item.Type.EQUIP_WEPON;
		}

		/// <summary>
		/// For each real equipped item, the library float for the stat is the multiplier. When it
		/// is positive, the GameData base value for the item's area is multiplied by it, using the
		/// secret-level table when the secret level is nonzero. Example: base 40 × rate 1.5 adds
		/// 60. Stats other than HP, MP, POWER and GUARD total 0.
		/// </summary>
		public int getAllEquipPara (Chara.Para p)
		{
				int val = 0;
				foreach (Item i in equip_items) {
						if (i == null || i.isNull ()) {
								continue;
						}
						int area = lib_i.get (i.id, ItemDataLib.Para.EQUIP_AREA);
						int secretLv = lib_i.get (i.id, ItemDataLib.Para.EQUIP_SECRET_LV);
						bool isHitEquip = false;
						float rate = 1f;
						switch (p) {
						case Chara.Para.HP:
								rate = lib_i.getF (i.id, ItemDataLib.Para.HP);
								if (lib_i.getF (i.id, ItemDataLib.Para.HP) > 0) {
										isHitEquip = true;
								}
								break;
						case Chara.Para.MP:
								rate = lib_i.getF (i.id, ItemDataLib.Para.MP);
								if (lib_i.getF (i.id, ItemDataLib.Para.MP) > 0) {
										isHitEquip = true;
								}
								break;
						case Chara.Para.POWER:
								rate = lib_i.getF (i.id, ItemDataLib.Para.POWER);
								if (lib_i.getF (i.id, ItemDataLib.Para.POWER) > 0) {
										isHitEquip = true;
								}
								break;
						case Chara.Para.GUARD:
								rate = lib_i.getF (i.id, ItemDataLib.Para.GUARD);
								if (lib_i.getF (i.id, ItemDataLib.Para.GUARD) > 0) {
										isHitEquip = true;
								}
								break;

						default:
								break;
						}

						if (isHitEquip) {
								if (secretLv == 0) {
										// Truncation to int happens per item, before summing.
										val += (int)(gd.getEquipBasePara (p,area) * rate);
								} else {
										val += (int)(gd.getSecretEquipBasePara (p,area, secretLv) * rate);
								}
						}
				}
				return val;					
		}

		/// <summary>
		/// Only ATTACKTIME adds anything: the sum of the ATTACKSPEED values of the equipped items.
		/// Any other stat returns 0.
		/// </summary>
		public float getAllEquipPara (Chara.ParaF p)
		{
				float val = 0;
				foreach (Item i in equip_items) {
						if (i == null || i.isNull ()) {
								continue;
						}
						switch (p) {
						case Chara.ParaF.ATTACKTIME:
				val += lib_i.getF (i.id, ItemDataLib.Para.ATTACKSPEED);
								break;
						
						default:
								break;
						}
				}
				return val;					
		}
	}
}
