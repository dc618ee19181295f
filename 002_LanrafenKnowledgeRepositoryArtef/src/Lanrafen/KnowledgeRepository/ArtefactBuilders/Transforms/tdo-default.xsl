<?xml version="1.0" encoding="utf-8"?>
<!-- Template data object: C# classes of the data an operational template admits, a class for each node holding its children, the data elements as typed properties. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:o="http://schemas.openehr.org/v1" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
    exclude-result-prefixes="o xsi">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:param name="namespace"/>
  <xsl:param name="className"/>
  <xsl:param name="templateFileId"/>

  <xsl:template match="/o:template">
    <xsl:text>// </xsl:text><xsl:value-of select="o:concept"/><xsl:text>&#10;using System;&#10;using System.Collections.Generic;&#10;&#10;</xsl:text>
    <xsl:if test="$namespace != ''">namespace <xsl:value-of select="$namespace"/><xsl:text>&#10;{&#10;</xsl:text></xsl:if>
    <xsl:apply-templates select="o:definition" mode="class"/>
    <xsl:if test="$namespace != ''"><xsl:text>}&#10;</xsl:text></xsl:if>
  </xsl:template>

  <!-- A node's class: a property for each child node, a nested class for each child that is not
       a data element. -->
  <xsl:template match="o:definition|o:children" mode="class">
    <xsl:variable name="name"><xsl:call-template name="name"/></xsl:variable>
    <xsl:text>public class </xsl:text>
    <xsl:choose>
      <xsl:when test="self::o:definition and $className != ''"><xsl:value-of select="$className"/></xsl:when>
      <xsl:otherwise><xsl:call-template name="identifier"><xsl:with-param name="name" select="$name"/></xsl:call-template><xsl:text>Node</xsl:text></xsl:otherwise>
    </xsl:choose>
    <xsl:text>&#10;{&#10;</xsl:text>
    <xsl:apply-templates select="o:attributes[o:rm_attribute_name != 'name']/o:children" mode="member"/>
    <xsl:text>}&#10;</xsl:text>
  </xsl:template>

  <xsl:template match="o:children" mode="member">
    <xsl:choose>
      <xsl:when test="o:archetype_id or string(o:node_id) != ''">
        <xsl:variable name="name"><xsl:call-template name="name"/></xsl:variable>
        <xsl:variable name="identifier"><xsl:call-template name="identifier"><xsl:with-param name="name" select="$name"/></xsl:call-template></xsl:variable>
        <xsl:variable name="type">
          <xsl:choose>
            <xsl:when test="o:rm_type_name = 'ELEMENT'"><xsl:apply-templates select="o:attributes[o:rm_attribute_name='value']/o:children[1]" mode="type"/></xsl:when>
            <xsl:otherwise><xsl:value-of select="concat($identifier, 'Node')"/></xsl:otherwise>
          </xsl:choose>
        </xsl:variable>
        <xsl:if test="o:rm_type_name != 'ELEMENT'">
          <xsl:apply-templates select="." mode="class"/>
        </xsl:if>
        <xsl:text>public </xsl:text>
        <xsl:choose>
          <xsl:when test="o:occurrences/o:upper_unbounded='true' or o:occurrences/o:upper &gt; 1">List&lt;<xsl:value-of select="$type"/>&gt;</xsl:when>
          <xsl:otherwise><xsl:value-of select="$type"/></xsl:otherwise>
        </xsl:choose>
        <xsl:value-of select="concat(' ', $identifier, ' { get; set; }&#10;')"/>
      </xsl:when>
      <xsl:otherwise>
        <xsl:apply-templates select="o:attributes[o:rm_attribute_name != 'name']/o:children" mode="member"/>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="o:children[o:rm_type_name='DV_QUANTITY']" mode="type">decimal?</xsl:template>
  <xsl:template match="o:children[o:rm_type_name='DV_COUNT']" mode="type">long?</xsl:template>
  <xsl:template match="o:children[o:rm_type_name='DV_ORDINAL']" mode="type">int?</xsl:template>
  <xsl:template match="o:children[o:rm_type_name='DV_BOOLEAN']" mode="type">bool?</xsl:template>
  <xsl:template match="o:children[o:rm_type_name='DV_DATE_TIME' or o:rm_type_name='DV_DATE']" mode="type">DateTime?</xsl:template>
  <xsl:template match="o:children" mode="type">string</xsl:template>
  <!-- The node's name: its fixed name in the template, else the text of its code in the nearest
       archetype's term definitions. -->
  <xsl:template name="name">
    <xsl:variable name="fixed" select="o:attributes[o:rm_attribute_name='name']/o:children/o:attributes[o:rm_attribute_name='value']/o:children/o:item/o:list[1]"/>
    <xsl:choose>
      <xsl:when test="$fixed"><xsl:value-of select="$fixed"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="ancestor-or-self::*[o:archetype_id][1]/o:term_definitions[@code=current()/o:node_id]/o:items[@id='text']"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="occurrences">
    <xsl:value-of select="o:occurrences/o:lower"/>
    <xsl:text>..</xsl:text>
    <xsl:choose>
      <xsl:when test="o:occurrences/o:upper_unbounded='true'">*</xsl:when>
      <xsl:otherwise><xsl:value-of select="o:occurrences/o:upper"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- The path of a child of the node at $path: its attribute and its archetype id or node id. -->
  <xsl:template name="childPath">
    <xsl:param name="path"/>
    <xsl:value-of select="concat($path, '/', ../o:rm_attribute_name)"/>
    <xsl:choose>
      <xsl:when test="o:archetype_id"><xsl:value-of select="concat('[', o:archetype_id/o:value, ']')"/></xsl:when>
      <xsl:when test="string(o:node_id) != ''"><xsl:value-of select="concat('[', o:node_id, ']')"/></xsl:when>
    </xsl:choose>
  </xsl:template>

  <!-- An element's data types, each with its constraint: units and magnitudes, ordinals, codes
       and texts. -->
  <xsl:template name="constraint">
    <xsl:for-each select="o:attributes[o:rm_attribute_name='value']/o:children">
      <xsl:if test="position() &gt; 1"> | </xsl:if>
      <xsl:value-of select="o:rm_type_name"/>
      <xsl:for-each select="o:list[o:units]">
        <xsl:value-of select="concat(' ', o:units)"/>
        <xsl:if test="o:magnitude">
          <xsl:value-of select="concat(' ', o:magnitude/o:lower, '..')"/>
          <xsl:choose>
            <xsl:when test="o:magnitude/o:upper_unbounded='true'">*</xsl:when>
            <xsl:otherwise><xsl:value-of select="o:magnitude/o:upper"/></xsl:otherwise>
          </xsl:choose>
        </xsl:if>
      </xsl:for-each>
      <xsl:for-each select="o:list[o:symbol]">
        <xsl:value-of select="concat(' ', o:value, '|')"/>
        <xsl:call-template name="term"><xsl:with-param name="code" select="o:symbol/o:defining_code/o:code_string"/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="o:attributes[o:rm_attribute_name='defining_code']/o:children/o:code_list">
        <xsl:text> </xsl:text>
        <xsl:call-template name="term"><xsl:with-param name="code" select="."/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="o:attributes[o:rm_attribute_name='value']/o:children/o:item/o:list">
        <xsl:value-of select="concat(' &quot;', ., '&quot;')"/>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>

  <xsl:template name="term">
    <xsl:param name="code"/>
    <xsl:variable name="text" select="ancestor::*[o:archetype_id][1]/o:term_definitions[@code=$code]/o:items[@id='text']"/>
    <xsl:choose>
      <xsl:when test="$text"><xsl:value-of select="$text"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$code"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- The name as an identifier: letters, digits and underscores, spaces and dashes made
       underscores, a leading digit behind an underscore. -->
  <xsl:template name="identifier">
    <xsl:param name="name"/>
    <xsl:variable name="spaced" select="translate($name, ' -', '__')"/>
    <xsl:variable name="plain" select="translate($spaced, translate($spaced, 'ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_', ''), '')"/>
    <xsl:if test="contains('0123456789', substring($plain, 1, 1))">_</xsl:if>
    <xsl:value-of select="$plain"/>
  </xsl:template>
</xsl:stylesheet>
