/*
 * Holds the state of one image: its size, its original and current textures, a private copy of the
 * original pixel colors, the GameObject that owns it, a pivot, a part name and a flag for whether
 * its colors were changed. Every property passes values straight through except OrignColor, which
 * stores a copy of the array it is given. Dispose and destroy both clear the texture and color
 * references.
 */
using UnityEngine;
using System;


	public class ItemData
	{
		private int width;
		private int height;

		private Texture2D orign2D;
		private Texture2D current2D;
		private Color[] orignColor;

		private GameObject gameobject;

		private bool isChangeColor; //判断这个图片是否改变过颜色用

		private Vector2 pivot;

		private float scale = 1f;

		/// <summary>
		/// Stays "none" until PartName is set.
		/// </summary>
		private string  partName="none";


		 

		// Use this for initialization
		public ItemData ()
		{
		}

		public void Dispose ()
		{
			orign2D = null;
			current2D = null;
			orignColor = null;
		}

		public Vector2 PivotV2 {
			get {
				return pivot;
			}
			set {
				pivot = value;
			}
		}

		public  string PartName {
			get {
				return partName;
			}
			set {
				partName = value;
			}
		}

		public bool IsChangeColor {
			get {
				return isChangeColor;
			}
			set {
				isChangeColor = value;
			}
		}

		public GameObject Gameobject {
			get {
				return gameobject;
			}
			set {
				gameobject = value;
			}
		}
		
		public int Width {
			get {
				return width;
			}
			set {
				width = value;
			}
		}
		
		public int Height {
			get {
				return height;
			}
			set {
				height = value;
			}
		}
		
		public Texture2D Orign {
			get {
				return orign2D;
			}
			set {
				orign2D = value;
			}
		}
		
		public Texture2D Current {
			get {
				return current2D;
			}
			set {
				current2D = value;
			}
		}
		
		public Color[] OrignColor {
			get {
				return orignColor;
			}
			set {
				// The setter copies the array, so later edits to the caller's array leave the
				// stored original colors unchanged. A null value throws at value.Length.
				orignColor=null;
				orignColor = new Color[value.Length];
				Array.Copy(value,orignColor,value.Length);
			}
		}


		public void destroy ()
		{
			orignColor = null;
			current2D = null;
			orign2D = null;
		}

	}
