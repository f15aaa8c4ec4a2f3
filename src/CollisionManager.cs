/*
 * Keeps a shared registry of 2D colliders for collision checks, stored as two index-aligned lists:
 * the colliders and the names they had when setData was called. Lookups go by name, by substring
 * for groups or by exact match for removal, and getColliderIndex reads a number from a name's
 * suffix.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碰撞管理器,检测碰撞使用
/// </summary>
public class CollisionManager : SingleTon<CollisionManager>
{
    /// <summary>
    /// 碰撞数组
    /// </summary>
    private List<Collider2D> colliderList;
    
    /// <summary>
    /// 碰撞组件名称
    /// </summary>
    private List<string> names;

    public CollisionManager(){
        colliderList=new List<Collider2D>();
        names=new List<string>();
    }

    /// <summary>
    /// 碰撞组件列表
    /// </summary>
    public List<Collider2D> list{
        get{
            return colliderList;
        }
    }

    /// <summary>
    /// 释放碰撞组件
    /// </summary>
    public void resetData(){
        colliderList.Clear();
        names.Clear();
    }

    /// <summary>
    /// 设置碰撞数据
    /// </summary>
    public void setData(Collider2D[] cols=null){
        // Replaces rather than appends: earlier data is always cleared first.
        resetData();
        if(cols!=null&&cols.Length>0){
            foreach(Collider2D collider2D in cols){
                colliderList.Add(collider2D);
                names.Add(collider2D.name);
            }
        }
    }

    /// <summary>
    /// 通过名称获取一组碰撞组件,工具箱通过名称搜索
    /// </summary>
    public Collider2D[] getCollidersByName(string name){
        var results=new List<Collider2D>();
        if(colliderList!=null&&colliderList.Count>0){
            var l=colliderList.Count;
            for(int i=0;i<l;i++){
                var gname=names[i];
                if(gname.Contains(name)){
                  results.Add(colliderList[i]);
                }
            }

            return results.ToArray();
        }else{
            // Null when nothing is registered, but an empty array when colliders exist and none
            // match.
            return null;
        }
    }

    /// <summary>
    /// 如果碰撞体被碰撞后的操作,移除碰撞数组及名称数组
    /// </summary>
    public void removeCollider(string name){
        var isHas=false;
        for(int i=0;i<colliderList.Count;i++){
            string gname=names[i];
            // Exact match, and only the first one is removed; names drops that value by its first
            // occurrence, which is index i, so both lists stay aligned.
            if(name==gname){
                names.Remove(name);
                colliderList.Remove(colliderList[i]);
                isHas = true;
                break;
            }
        }

        if(!isHas) {
            Debug.LogWarning("未找到对应Collider2D");
        }

    }

    /// <summary>
    /// 如果碰撞体被碰撞后的操作,移除碰撞数组及名称数组
    /// </summary>
    public void removeCollider(Collider2D collider){
        removeCollider(collider.name);
    }

    /// <summary>
    /// 通过传入的碰撞组件名称来获取一个索引
    /// </summary>
    public int getColliderIndex(string name){
       // Parses the text after the first underscore: "box_3" gives 3. With no underscore IndexOf
       // is -1, so the whole name is parsed; a name like "box_a" makes int.Parse throw.
       int startIndex=name.IndexOf("_");
       var indexStr=name.Substring(startIndex+1);
       return int.Parse(indexStr);
    }

    /// <summary>
    /// 通过传入的碰撞组件名称来获取一个索引
    /// </summary>
    public int getColliderIndex(Collider2D collider){
        return getColliderIndex(collider.name);
    }
}
