/*
 * Integer grid coordinate (i, j) with value equality, neighbour steps, component-wise arithmetic
 * and comparisons against a single int. Up and Down change j, and Left and Right change i.
 */
using System;
using UnityEngine;


public class NodeIndex  {
	
    public int i;
    public int j;
    
    public NodeIndex () {
        this.i = 0;
        this.j = 0;
    }
    
    
    public NodeIndex (int i, int j) {
        this.i = i;
        this.j = j;
    }
    

    public override bool Equals (System.Object target) {
        if (target != null) {
            var other = target as NodeIndex;
            // Equality compares both components, not references.
            return this.i == other.i && j == other.j;
        } else {
            return target == null && this == (NodeIndex)null;
        }
    }

    public NodeIndex Up () {
        return new NodeIndex(i+0, j+1);
    }

    public NodeIndex Down () {
        return new NodeIndex(i+0, j-1);
    }

    public NodeIndex Left () {
        return new NodeIndex(i-1, j+0);
    }

    public NodeIndex Right () {
        return new NodeIndex(i+1, j+0);
    }

    /// Это сделано для элемента PathIdNodes, чтобы быстрее проходить по ключу
    public int GetInt () {
        // Different indexes can share a key: (1,2) and (2,1) both give 3.
        return i+j;
    }

    public override int GetHashCode () {
        return base.GetHashCode();
    }

    //Операторы сравнения
    public static bool operator == (NodeIndex c1, NodeIndex c2) {
        // Nulls are checked through object casts so that this operator does not call itself.
        if (((object) c1 == null) && ((object) c2 == null)) {
            return true;
        }
        if (((object) c1 == null) || ((object) c2 == null)) {
            return false;
        }

        return c1.Equals(c2);
    }

    public static bool operator != (NodeIndex c1, NodeIndex c2) {
        if (((object) c1 == null) && ((object) c2 == null)) {
            return false;
        }
        if (((object) c1 == null) || ((object) c2 == null)) {
            return true;
        }

        return !c1.Equals(c2);
    }

    public static bool operator > (NodeIndex c, int value) {
        // True if either component exceeds the value, so (3,-1) is both > 0 and < 0.
        return c.i > value || c.j > value;
    }

    public static bool operator < (NodeIndex c, int value) {
        return c.i < value || c.j < value;
    }

    public static bool operator >= (NodeIndex c, int value) {
        return c.i >= value || c.j >= value;
    }

    public static bool operator <= (NodeIndex c, int value) {
        return c.i <= value || c.j <= value;
    }

    /// Это чтобы можно было (NodeIndex)=10 и (NodeIndex)=.. 
    public static implicit operator NodeIndex (int value) {
        // For example, 10 becomes (10, 10), so index + 1 yields (i+1, j+1).
        return new NodeIndex(value, value);
    }
    
    public static NodeIndex operator +(NodeIndex c1, NodeIndex c2) {
        return new NodeIndex(c1.i+c2.i, c1.j+c2.j);
    }

    public static NodeIndex operator -(NodeIndex c1, NodeIndex c2) {
        return new NodeIndex(c1.i - c2.i, c1.j - c2.j);
    }

    /// <summary>
    /// Component-wise product, e.g. (2,3) * (4,5) gives (8,15).
    /// </summary>
    public static NodeIndex operator *(NodeIndex c1, NodeIndex c2) {
        return new NodeIndex(c1.i * c2.i, c1.j * c2.j);
    }
}
