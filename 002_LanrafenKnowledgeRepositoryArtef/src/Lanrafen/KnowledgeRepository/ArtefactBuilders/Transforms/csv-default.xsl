<?xml version="1.0" encoding="utf-8"?>
<!-- Comma-separated values of an operational template: the template, its owner and copyright, then one row for each node. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:o="http://schemas.openehr.org/v1" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
    exclude-result-prefixes="o xsi">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:param name="owner"/>
  <xsl:param name="copyright"/>
  <xsl:param name="templateFileId"/>

  <xsl:template match="/o:template">
    <xsl:value-of select="concat('&quot;Template&quot;,&quot;', o:concept, '&quot;&#10;')"/>
    <xsl:value-of select="concat('&quot;Owner&quot;,&quot;', $owner, '&quot;&#10;')"/>
    <xsl:value-of select="concat('&quot;Copyright&quot;,&quot;', $copyright, '&quot;&#10;')"/>
    <xsl:text>"Path","Name","Type","Occurrences","Constraint"&#10;</xsl:text>
    <xsl:apply-templates select="o:definition" mode="node"/>
  </xsl:template>

  <xsl:template match="o:definition|o:children" mode="node">
    <xsl:param name="path"/>
    <xsl:variable name="here">
      <xsl:if test="not(self::o:definition)">
        <xsl:call-template name="childPath"><xsl:with-param name="path" select="$path"/></xsl:call-template>
      </xsl:if>
    </xsl:variable>
    <xsl:variable name="name"><xsl:call-template name="name"/></xsl:variable>
    <xsl:choose>
      <xsl:when test="o:archetype_id or string(o:node_id) != ''">
        <xsl:text>"</xsl:text><xsl:value-of select="$here"/><xsl:if test="$here = ''">/</xsl:if><xsl:text>","</xsl:text>
        <xsl:value-of select="$name"/><xsl:text>","</xsl:text>
        <xsl:value-of select="o:rm_type_name"/><xsl:text>","</xsl:text>
        <xsl:call-template name="occurrences"/><xsl:text>","</xsl:text>
        <xsl:if test="o:rm_type_name = 'ELEMENT'"><xsl:call-template name="constraint"/></xsl:if>
        <xsl:text>"&#10;</xsl:text>
          <xsl:apply-templates select="o:attributes[o:rm_attribute_name != 'name']/o:children" mode="node">
            <xsl:with-param name="path" select="$here"/>
          </xsl:apply-templates>
      </xsl:when>
      <xsl:otherwise>
        <xsl:apply-templates select="o:attributes[o:rm_attribute_name != 'name']/o:children" mode="node">
          <xsl:with-param name="path" select="$here"/>
        </xsl:apply-templates>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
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
        <xsl:value-of select="concat(' ', ., '')"/>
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
</xsl:stylesheet>
