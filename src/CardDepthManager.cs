/*
 * Keeps objects in a dictionary keyed by layer number, starting at 1, and records the highest
 * layer created so far in m_layerTotNum. addChild grows the layer range by filling every gap with
 * a new tk2dSprite placeholder. shiftDepth, shiftDepthTop and setDepth move an object between keys
 * after finding it by reference equality. Removing a layer deletes only its key and leaves the
 * count unchanged, so later moves to the top still target the old highest layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardDepthManager
{
    private const int DEPTH_HIGHEST = 2130690045;
    private const int DEPTH_LOWEST = -16383;

    private object m_container;
    /// <summary>
    /// Maps a layer number to its object; a slot holds null after its object is moved out.
    /// </summary>
    private Dictionary< int, object > m_dict;
    private Dictionary< int, object > obj;
    /// <summary>
    /// Highest layer number created by addChild; no other method changes it.
    /// </summary>
    private int m_layerTotNum;
    private object[] obj2;
    
    public CardDepthManager( object _container )
    {
        m_container = _container;
        m_dict = new Dictionary<int, object>();
        obj = new Dictionary<int, object>();
        m_layerTotNum = 0;        
    }


    public object addChild( object _child, int _layernum )
    {

        // Layers below the current count already exist, so the slot is replaced without growing
        // the range.
        if( m_layerTotNum > _layernum )
        {
			// overwrite
            m_dict[_layernum] = _child;
            return m_dict[ _layernum ];
        }
        
		// increment total count up to _layernum (need filler items)
        while( m_layerTotNum < _layernum )
        {
            
            // Example: with a count of 0, addChild(x, 3) stores placeholders at 1, 2 and 3, and x
            // then replaces the one at 3, leaving the count at 3.
            tk2dSprite dummy = new tk2dSprite();
            
            m_layerTotNum ++;

            int a = m_layerTotNum ;
            m_dict[ a ] = dummy; 
        }
        // When _layernum equals the count, the loop is skipped and the existing slot is
        // overwritten; e.g. addChild(y, 3) right after the example above replaces x.
        m_dict[_layernum] = _child;
        return m_dict[ _layernum ];
    }
    
    public object removeChild( object _obj, int _layernum )
    {
        if( m_dict.ContainsKey( _layernum ) )
        {
            // Returns the boxed true from Dictionary.Remove, or null when the layer is absent;
            // m_layerTotNum is not lowered.
            return m_dict.Remove( _layernum ); 
        }
        return null;
    }
    
    public void init()
    {
    }
    
    public void shiftDepth( object _obj, int _layernum )
    {
        for( int i = 1 ; i <= m_layerTotNum ; i++ )
        {
            // Only keys 1 to m_layerTotNum are searched; the first match is set to null rather
            // than removed, and the object overwrites whatever sits at the target layer.
            if( m_dict.ContainsKey( i ) && m_dict[i] == _obj )
            {
                m_dict[i] = null;
                m_dict[ _layernum ] = _obj;
                break;
            }
        }
    }
    
    public void shiftDepthTop( object _obj )
    {
        for( int i = 1; i <= m_layerTotNum ; i++ )
        {
            if( m_dict.ContainsKey( i ) && m_dict[i] == _obj )
            {
                m_dict[ i ] = null;
                // The highest created layer counts as the top; its previous occupant is
                // overwritten, not moved.
                m_dict[ m_layerTotNum ] = _obj;
                break;
            }
        }
    }
    
    public void setDepth( object _child, int _depth )
    {
        // The dictionary indexer throws KeyNotFoundException when no entry exists at _depth.
        object otherchild = getInstanceAtDepth( _depth );
        if( otherchild == null )
        {
            swapChildren( _child , otherchild );
        }
        else
        {
            int index = searchIndex( _depth );
            
            // The two objects trade slots: the one found at _depth moves to _child's old layer. A
            // _child that isn't stored leaves the dictionary unchanged.
            if( m_dict.ContainsValue( _child ) )
            {
                int oldDepth = 0;
                foreach( KeyValuePair< int, object > pair in m_dict )
                {
                    if( pair.Value == _child )
                    {
                        oldDepth = pair.Key;
                        break;
                    }
                }
                m_dict[ oldDepth ] = otherchild;
                m_dict[ _depth ] = _child;
            }
        }
    }
    
    public int getDepth( object _child )
    {
        return 0;
    }
    
    public uint getObjNum()
    {
        return System.Convert.ToUInt32( m_container );
    }
    
    public void swapChildren( object _child1, object _child2 )
    {
        if( _child1 == _child2 )
            return;
    }
    
    public object removeChildAt( int _depth )
    {
        object target = m_dict[_depth];
        return m_container;
    }

    /// <summary>
    /// Returns the last index when the layer count is positive, otherwise zero.
    /// </summary>
    public int searchIndex( int _depth )
    {
        
        if( m_layerTotNum > 0 )
        {
            int startIdx = 0;
            int endIdx = m_layerTotNum - 1;
            
            int setIdx = endIdx;
            
            return setIdx;
        }
        else
        {
            return 0;
        }
    }
    
    public object getInstanceAtDepth( int _depth )
    {
        // Throws KeyNotFoundException for a layer that was never filled or has been removed; a
        // vacated layer returns null.
        return m_dict[ _depth ];
    }
}
